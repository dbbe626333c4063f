using Panorama.Tests;
using PelneZa;
using SyviLix.Implements;
using SyviLix.ViewModels;
using System;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace SyviLix.Tests
{
    [Collection("account server")]
    public class SigninScriptTests
    {
        [Fact]
        public async Task WechatCallbackInBase64SignsInThroughTheTokenSignin()
        {
            using (var server = new BackstageServer("{\"status\":1,\"token\":\"t-wx\",\"data\":{\"userId\":\"77\"}}"))
            {
                ApiAddress.User = server.Address;
                var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"token\":\"riddler\"}"));

                new WechatSigninScript(new SigninService()).socialAccountCallback(payload);

                for (int i = 0; i < 100 && GlobalInfo.UserToken != "t-wx"; i++)
                    await Task.Delay(100);
                Assert.Equal("/api/user/token-signin", server.Path);
                Assert.Equal("77", GlobalInfo.UserInfo.userId);
                Assert.Equal("t-wx", GlobalInfo.UserToken);
            }
        }
    }
}
