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

        [Fact]
        public void FileListReadsEveryPageOfTheListing()
        {
            const string page1 = "<ListBucketResult><IsTruncated>true</IsTruncated><NextMarker>res/b</NextMarker><Contents><Key>res/a</Key><Size>100</Size></Contents><Contents><Key>res/b</Key><Size>200</Size></Contents></ListBucketResult>";
            const string page2 = "<ListBucketResult><IsTruncated>false</IsTruncated><Contents><Key>res/c</Key><Size>50</Size></Contents></ListBucketResult>";
            using (var server = new LoopbackServer(path => path.Contains("marker=res%2Fb") ? page2 : page1))
            {
                var token = new OssTokenInfo { Endpoint = server.Url, AccessKeyId = "id", AccessKeySecret = "secret", SecurityToken = "sts", BucketName = "bucket" };

                var keys = new AliyunUtil(token).GetFileList("res/", out var totalSize);

                Assert.Equal(new[] { "res/a", "res/b", "res/c" }, keys);
                Assert.Equal(350, totalSize);
            }
        }
    }
}
