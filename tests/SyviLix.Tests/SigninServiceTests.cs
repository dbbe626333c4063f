using Panorama.Tests;
using PelneZa;
using SyviLix.Implements;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Xunit;

namespace SyviLix.Tests
{
    [Collection("account server")]
    public class SigninServiceTests
    {
        static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(text))) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        [Fact]
        public async Task SigninTakesTheSignedInUserAndToken()
        {
            using (var server = new BackstageServer("{\"status\":1,\"token\":\"t-42\",\"data\":{\"userId\":\"42\"}}"))
            {
                ApiAddress.User = server.Address;
                var code = await new SigninService().Signin("13800000000", "secret");
                Assert.Equal(StatusCode.NORMAL, code);
                Assert.Equal("/api/user/signin", server.Path);
                var form = HttpUtility.ParseQueryString(server.Body);
                Assert.Equal("13800000000", form["number"]);
                Assert.Equal("secret", form["password"]);
                Assert.Equal("42", GlobalInfo.UserInfo.userId);
                Assert.Equal("t-42", GlobalInfo.UserToken);
            }
        }

        [Fact]
        public async Task ALaterStartSignsInWithTheTokenKeptFromTheLastSignin()
        {
            using (var server = new BackstageServer("{\"status\":1,\"token\":\"t-7\",\"data\":{\"userId\":\"7\"}}"))
            {
                ApiAddress.User = server.Address;
                await new SigninService().Signin("13800000000", "secret");
                Assert.Contains("t-7", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyviLix.config.xml")));

                // A second start: nobody is signed in yet.
                GlobalInfo.UserToken = null;
                GlobalInfo.UserInfo = null;
                var code = await new SigninService().TokenSignin();
                Assert.Equal(StatusCode.NORMAL, code);
                Assert.Equal("/api/user/token-signin", server.Path);
                Assert.Equal("t-7", HttpUtility.ParseQueryString(server.Body)["token"]);
                Assert.Equal("7", GlobalInfo.UserInfo.userId);
                Assert.Equal("t-7", GlobalInfo.UserToken);
            }
        }

        [Fact]
        public async Task UidSigninSendsTheDoubleHashedPasswordAndReturnsTheServerCode()
        {
            using (var server = new BackstageServer("{\"status\":4,\"msg\":\"wrong\"}"))
            {
                ApiAddress.User = server.Address;
                var service = new SigninService();
                var code = await service.UidSignin("1001", "secret");
                Assert.Equal(4, code);
                Assert.Equal("/api/user/uid-signin", server.Path);
                var form = HttpUtility.ParseQueryString(server.Body);
                Assert.Equal("1001", form["uid"]);
                Assert.Equal(Md5(Md5("secret")), form["password"]);
                // The gate is free again: a second sign-in does not block.
                Assert.True(service.SigninSemaphore.Wait(0));
            }
        }
    }
}
