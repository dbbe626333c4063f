using System.Threading.Tasks;
using FirstPage;
using PelneZa;
using PelneZa.Models;
using Xunit;

namespace FirstPage.Tests
{
    public class DetailPageTests
    {
        static readonly FeedServer server = FeedServer.Shared;

        [Fact]
        public async Task TheDetailIsAskedByIdAndTypeAndKeepsTheLinkItCameFrom()
        {
            server.Reply = "{\"status\":1,\"data\":{\"ll_id\":42,\"res_type\":1,\"res_name\":\"chair\"}}";

            // What the detail page's InitData asks for the resource it was opened with.
            var detail = await ApiPlatform.Instance.GetResDetail(new ResDto { LLID = 42, ResType = DataType.Model });

            var asked = "/cms/detailWeixinMenAllInfo/Detail?id=42&type=" + (int)DataType.Model;
            Assert.Equal("chair", detail.ResName);
            Assert.EndsWith(asked, server.Path);
            Assert.EndsWith(asked, detail.OnlineDetailReq.DetailReqUrl);
        }

        [Fact]
        public async Task TheFavouriteIsAddedThenRemovedOnTheServerAndIsLockUpFollowsTheAnswer()
        {
            var res = new OnlineResDetailDto { LLID = 42 };
            // The download API counts status 0 as done.
            server.Reply = "{\"status\":0}";

            Assert.True(await CollectImagesManager.AddOrRemove(res));
            Assert.True(res.IsLockUp);
            Assert.EndsWith("/module/Index/addLike", server.Path);
            Assert.Contains("ll_id=42", server.Body);

            Assert.True(await CollectImagesManager.AddOrRemove(res));
            Assert.False(res.IsLockUp);
            Assert.EndsWith("/module/Index/cancelLike", server.Path);
        }

        [Fact]
        public async Task ARefusedFavouriteLeavesTheResourceAsItWas()
        {
            var res = new OnlineResDetailDto { LLID = 42 };
            server.Reply = "{\"status\":1,\"msg\":\"refused\"}";

            Assert.False(await CollectImagesManager.AddOrRemove(res));
            Assert.False(res.IsLockUp);
        }
    }
}
