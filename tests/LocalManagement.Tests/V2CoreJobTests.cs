using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using LocalManagement.Models;
using LocalManagement.ViewModels.V2.Root.ClassifyContent;
using PelneZa;
using PelneZa.ViewModels.UserViewModels;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
    public class V2CoreJobTests
    {
        [Fact]
        public async Task MyDownloadTreeIsBuiltFromTheServersOnlineClassList()
        {
            const string reply = "{\"status\":1,\"msg\":\"ok\",\"data\":{\"sumnum\":12,\"data\":[" +
                "{\"id\":3,\"name\":\"家具\",\"count\":7,\"nodes\":[{\"Id\":31,\"Name\":\"椅子\",\"Count\":4}]}," +
                "{\"id\":5,\"name\":\"灯具\",\"count\":5}]}}";
            using (var server = new LoopbackServer(reply))
            {
                ApiAddress.Main = server.Url;
                GlobalInfo.UserInfo = new UserViewModel { userId = "u1" };
                var vm = new MyDownClassifyViewModel(DataType.MAX);

                await vm.LoadViewDataAsync();

                Assert.EndsWith("/Standards/OnlineLibrary/ClassList", Assert.Single(server.Requests).Path);
                Assert.Equal(3, vm.Items.Count);
                Assert.True(vm.Items[0].IsDefaultNode);
                Assert.Equal(12, vm.Items[0].Count);
                Assert.Equal(12, vm.ResTotal);
                Assert.Equal(new[] { "家具", "灯具" }, vm.Items.Skip(1).Select(t => t.Name));
                var child = Assert.Single(vm.Items[1].Children);
                Assert.Equal("椅子", child.Name);
                Assert.Equal(4, child.Count);
                Assert.Same(vm.Items[1], child.Parent);
            }
        }

        [Fact]
        public async Task AFolderIsNotPlacedBesideItsOwnChild()
        {
            using (var server = new LoopbackServer("{\"status\":1,\"msg\":\"ok\"}"))
            {
                ApiAddress.Main = server.Url;
                GlobalInfo.UserInfo = new UserViewModel { userId = "u1" };
                var vm = new MyAddClassifyViewModel(DataType.MAX, false);
                var parent = new TreeNode(DataType.MAX, "家具", 3);
                var child = new TreeNode(DataType.MAX, "椅子", 31, parent) { ParentId = 3 };
                parent.Children.Add(child);
                vm.Items.Add(parent);

                // Dragging 家具 to sit beside its own child 椅子 (the tree's drop handler calls this).
                typeof(MyAddClassifyViewModel).GetMethod("DropToParent", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(vm, new object[] { child, parent });
                await Task.Delay(500);

                Assert.Empty(server.Requests);
                Assert.Same(parent, Assert.Single(vm.Items));
                Assert.Null(parent.Parent);
                Assert.Same(child, Assert.Single(parent.Children));
            }
        }

        [Fact]
        public async Task ANestedCategoryIsFoundByItsId()
        {
            var vm = new MyAddClassifyViewModel(DataType.MAX, false);
            var parent = new TreeNode(DataType.MAX, "家具", 3);
            var child = new TreeNode(DataType.MAX, "椅子", 31, parent) { ParentId = 3 };
            parent.Children.Add(child);
            vm.Items.Add(parent);

            // New() looks up the category the user picked as the move target this way.
            Assert.Same(child, await vm.GetTreeNodeById(31));
        }
    }
}
