using System;
using System.IO;
using System.Threading.Tasks;
using LocalManagement.Apis;
using LocalManagement.Utils;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
    public class PanoramaApiTests
    {
        [Fact]
        public async Task CompositeCheckPostsThePanoramaIdAndReadsItsStatus()
        {
            using (var server = new LoopbackServer("{\"status\":1,\"msg\":\"ok\",\"data\":2}"))
            {
                ApiAddress.Main = server.Url;

                var result = await PanoramaApi.CheckPanoramaAsync(7);

                var request = Assert.Single(server.Requests);
                Assert.Equal("POST", request.Method);
                Assert.Equal("/Stores/VrComposite/VrCheckCompositeStatus", request.Path);
                Assert.Equal("id=7", request.Body);
                Assert.Equal(2, result.data);
            }
        }

        [Fact]
        public async Task AnImageThatFailsToReadFailsTheUploadBody()
        {
            var content = new ProgressHttpContent(1, 1, new FailingStream(), 10, null);

            await Assert.ThrowsAnyAsync<Exception>(() => content.CopyToAsync(new MemoryStream()));
        }

        private sealed class FailingStream : MemoryStream
        {
            public FailingStream() : base(new byte[10]) { }

            public override int Read(byte[] buffer, int offset, int count) => throw new IOException("read failed");
        }
    }
}
