using System;
using System.IO;
using LocalManagement.Models.Api;
using LocalManagement.Utils;
using Xunit;

namespace LocalManagement.Tests
{
    public class AliyunUtilTests
    {
        [Fact]
        public void DownloadReplacesAnOlderLongerFileWithTheObject()
        {
            var localPath = Path.GetTempFileName();
            File.WriteAllText(localPath, "an older and much longer file");
            try
            {
                using (var server = new LoopbackServer("new content"))
                {
                    var token = new OssTokenInfo { Endpoint = server.Url, AccessKeyId = "id", AccessKeySecret = "secret", SecurityToken = "sts", BucketName = "bucket" };

                    Assert.True(new AliyunUtil(token).DownloadFile("res/a.txt", localPath));

                    var request = Assert.Single(server.Requests);
                    Assert.Equal("GET", request.Method);
                    Assert.Equal("/bucket/res/a.txt", request.Path);
                    Assert.Equal("new content", File.ReadAllText(localPath));
                }
            }
            finally
            {
                File.Delete(localPath);
            }
        }
    }
}
