using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LocalManagement.ViewModels.MyAdd;
using PelneZa;
using PelneZa.ViewModels.UserViewModels;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
    public class LocalClassifyTests
    {
        [Fact]
        public async Task TreeLoadsTheClassesUnderTheAllNodeWithSubtreeCounts()
        {
            var body = "{\"status\":1,\"msg\":\"ok\",\"data\":["
                + "{\"class_id\":-1,\"class_pid\":0,\"class_name\":\"全部\",\"type_id\":1,\"res_num\":5},"
                + "{\"class_id\":3,\"class_pid\":0,\"class_name\":\"chairs\",\"type_id\":1,\"res_num\":2},"
                + "{\"class_id\":4,\"class_pid\":3,\"class_name\":\"stools\",\"type_id\":1,\"res_num\":3}]}";
            using (var server = new LoopbackServer(body))
            {
                ApiAddress.Main = server.Url;
                GlobalInfo.ProgramStartupInfo = new PelneZa.Models.ProgramStartupInfo { CacheBasePath = Path.Combine(Path.GetTempPath(), "classify-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar };
                GlobalInfo.UserInfo = new UserViewModel { userId = "u1" };

                // The section's tree loads as its view does, from the classify list call.
                var vm = new LocalClassifyViewModel(DataType.Model);
                await vm.LoadViewDataAsync();

                Assert.EndsWith("/Stores/Mate/ClassList", Assert.Single(server.Requests).Path);
                Assert.Equal(new[] { "全部分类", "chairs" }, vm.Items.Select(n => n.Name));
                Assert.Equal(5, vm.Items[0].Count);
                Assert.Equal(5, vm.Items[1].Count);
                Assert.Equal("stools", Assert.Single(vm.Items[1].Children).Name);
            }
        }
    }
}
