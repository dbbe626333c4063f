using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Caliburn.Micro;
using FirstPage.ViewModels.Start;
using PelneZa;
using PelneZa.Models;
using PelneZa.ViewModels.UserViewModels;
using Xunit;

namespace FirstPage.Tests
{
    public class HomeSearchTests
    {
        [Fact]
        public async Task ASearchGoesToTheSectionPickerAsAKeywordSearchOverEveryType()
        {
            GlobalInfo.UserInfo = new UserViewModel { userId = "u1" };
            GlobalInfo.UserToken = "token";
            GlobalInfo.Aggregator = new EventAggregator();
            var picked = new TaskCompletionSource<object[]>();
            // As the shell answers: no section for the main module, so the pick goes on.
            GlobalInfo.Service.Register(new Service("【MENU】SCREEN", new System.Func<object, Result>(p => new Result(false, null))));
            GlobalInfo.Service.Register(new Service("ShowUserInfoSelect", new System.Func<object, Result>(p => { picked.TrySetResult(p as object[]); return new Result(false, null); })));
            var home = new MainViewModel();
            home.SearchTxt = "chair";

            home.SearchCmd.Execute(null);
            var done = await Task.WhenAny(picked.Task, Task.Delay(5000));

            Assert.Same(picked.Task, done);
            var args = picked.Task.Result;
            Assert.Equal(AppType.MainModule, args[0]);
            var info = Assert.IsType<SearchResInfo>(args[1]);
            Assert.Equal("chair", info.keyword);
            Assert.Equal(DataType.All, info.res_type);
        }

        [Fact]
        public async Task APictureSearchUploadWithNoServerIsAFailedResult()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var ret = await ApiClient.Instance.HttpUploadFile<ResLstDto>($"http://127.0.0.1:{port}/api/bimExtension/images", null, new { _Type = (int)DataType.Model });

            Assert.False(ret.IsOk);
        }
    }
}
