using System.Threading.Tasks;
using FirstPage.ViewModels;
using PelneZa;
using PelneZa.Models;
using Xunit;

namespace FirstPage.Tests
{
    public class HomeFeedTests
    {
        // The feed address is built from ApiAddress.Main once, when PageUrl is first used.
        static readonly FeedServer server = FeedServer.Shared;

        [Fact]
        public async Task TheHomeFeedPostsTheSearchAndReturnsThePage()
        {
            server.Reply = "{\"status\":1,\"data\":{\"page\":1,\"pageSize\":20,\"total\":2,\"list\":[{\"ll_id\":7},{\"ll_id\":9}]}}";
            var feed = new HomePageViewModel(new SearchResInfo(DataType.Model, 1, "chair"), false);

            var page = await feed.GetPageLst();

            Assert.Equal(new[] { 7, 9 }, new[] { page.list[0].LLID, page.list[1].LLID });
            Assert.StartsWith("/" + ServerConst.HomePageList, server.Path);
            Assert.Contains("keyword=chair", server.Body);
        }

        [Fact]
        public async Task AFailedFeedAnswerGivesNoPage()
        {
            server.Reply = "{\"status\":0,\"msg\":\"busy\"}";
            var feed = new HomePageViewModel(new SearchResInfo(DataType.Model, 1, ""), false);

            Assert.Null(await feed.GetPageLst());
        }
    }
}
