using Panorama.Tests;
using PelneZa;
using PelneZa.Enums;
using SyviLix.Controllers;
using Xunit;

namespace SyviLix.Tests
{
    [Collection("account server")]
    public class NoticeCardsTests
    {
        // A comment card's detail popup reads the reply by the card's id from the script-tool API.
        [Fact]
        public void FeedbackReplyIsReadByCardId()
        {
            using (var server = new BackstageServer("{\"status\":1,\"data\":{\"FeedbackUserType\":1,\"LogDate\":\"2024-05-06T07:08:00\",\"Content\":\"ok\",\"UserUploadImages\":[\"a.png\"]}}"))
            {
                ApiAddress.Main = server.Address;
                var reply = OperationHelper.ReadFeedbackReply(7);

                Assert.Equal("/MaxscriptsToolApi/ReadFeedbackReply?id=7", server.Path);
                Assert.Equal(FeedbackUserType.IsAdmin, reply.FeedbackUserType);
                Assert.Equal("ok", reply.Content);
                Assert.Equal(new[] { "a.png" }, reply.UserUploadImages);
            }
        }
    }
}
