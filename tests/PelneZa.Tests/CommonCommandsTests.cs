using System.Threading.Tasks;
using PelneZa.Models;
using Xunit;

namespace PelneZa.Tests
{
    [Collection("UrlDownload addresses")]
    public class CommonCommandsTests
    {
        [Fact]
        public async Task TheLoveCommandLikesTheResourceOnTheServer()
        {
            if (ApiAddress.Main == null)
                ApiAddress.Main = "http://127.0.0.1:1/";
            string likeAdd = UrlDownload.like_add;
            using (var server = new OneShotServer("{\"status\":0,\"msg\":\"ok\"}"))
            {
                UrlDownload.like_add = server.Prefix + "module/Index/addLike";
                try
                {
                    var res = new ResDto { LLID = 42, LoveCount = 3 };

                    CommonStaticProperty.Instance.LoveResCommand.Execute(res);
                    for (int i = 0; i < 250 && !res.IsLove; i++)
                        await Task.Delay(20);

                    Assert.True(res.IsLove);
                    Assert.Equal(4, res.LoveCount);
                    Assert.Contains("ll_id=42", server.Body);
                }
                finally
                {
                    UrlDownload.like_add = likeAdd;
                }
            }
        }

        [Fact]
        public void TheLaterProcessCommandPutsTheResourceBackToWaiting()
        {
            var res = new ResDto { Status = 3 };
            CommonStaticProperty.Instance.LaterProcessCmd.Execute(res);
            Assert.Equal(0, res.Status);
        }
    }
}
