using System.Threading.Tasks;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.V2.Root.ImageListContent.List;
using PelneZa;
using PelneZa.ViewModels.UserViewModels;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
    public class V2ListJobTests
    {
        [Fact]
        public async Task RefusedOftenUseToggleLeavesTheItemAsTheServerHasIt()
        {
            using (var server = new LoopbackServer("{\"status\":0,\"msg\":\"refused\"}"))
            {
                ApiAddress.Main = server.Url;
                GlobalInfo.UserInfo = new UserViewModel { userId = "u1" };
                var thing = new ThingInfo { ResApiInfo = new ResApiInfo { ll_id = 42, is_common_use = true }, IsOftenUse = false };

                await new ListBaseViewModel().SettingOftenUseToRes(thing, false);

                // The toggle asked the server to clear the flag; the refusal leaves it as stored.
                var request = Assert.Single(server.Requests);
                Assert.EndsWith("/Stores/Count/OftenUse", request.Path);
                Assert.Contains("42", request.Body);
                Assert.True(thing.IsOftenUse);
                Assert.True(thing.ResApiInfo.is_common_use);
            }
        }
    }
}
