using Panorama.Tests;
using PelneZa;
using System.Threading.Tasks;
using System.Web;
using Xunit;

namespace SyviLix.Tests
{
    [Collection("account server")]
    public class SecurityTests
    {
        [Fact]
        public async Task ForgotPasswordCodeIsATextToThePhoneForTheResetBehaviour()
        {
            using (var server = new BackstageServer("{\"code\":1,\"message\":\"sent\"}"))
            {
                ApiAddress.User = server.Address;
                var result = await UserAPIHelper.Auth.GetCaptcha(new GetCaptchaArgs { PhoneNumber = "13800000000", AreaCode = "86", Type = 0 + 5 });
                Assert.True(result.IsOk);
                Assert.Equal("/api/user/sms-code", server.Path);
                var form = HttpUtility.ParseQueryString(server.Body);
                Assert.Equal("13800000000", form["number"]);
                Assert.Equal("86", form["areaCode"]);
                Assert.Equal("5", form["behavior"]);
            }
        }

        [Fact]
        public async Task ResetAfterAVoiceCodeNamesTheVoiceChannel()
        {
            using (var server = new BackstageServer("{\"code\":1,\"status\":1}"))
            {
                ApiAddress.User = server.Address;
                await UserAPIHelper.Auth.GetCaptcha(new GetCaptchaArgs { PhoneNumber = "13800000000", AreaCode = "86", Method = "voice", Type = 5 });
                Assert.Equal("/api/user/voice-code", server.Path);
                var result = await UserAPIHelper.Auth.SetNewPassword("13800000000", "123456", "abc123", "86");
                Assert.True(result.IsOk);
                Assert.Equal("/api/user/findpass-byphone", server.Path);
                var form = HttpUtility.ParseQueryString(server.Body);
                Assert.Equal("1", form["verifyType"]);
                Assert.Equal("123456", form["verify"]);
                Assert.Equal("abc123", form["password"]);
            }
        }

        [Fact]
        public async Task EmailCodeAndBindingGoWithTheSignedInToken()
        {
            using (var server = new BackstageServer("{\"code\":1,\"status\":1}"))
            {
                ApiAddress.User = server.Address;
                await UserAPIHelper.Auth.SendEmailVerificationCode("a@example.com", "t-7");
                Assert.Equal("/api/user/email-code", server.Path);
                Assert.Equal("a@example.com", HttpUtility.ParseQueryString(server.Body)["email"]);
                Assert.Equal("t-7", HttpUtility.ParseQueryString(server.Body)["token"]);
                var result = await UserAPIHelper.Auth.EmailBinding("a@example.com", "654321", "t-7");
                Assert.True(result.IsOk);
                Assert.Equal("/api/user/email-bound", server.Path);
                var form = HttpUtility.ParseQueryString(server.Body);
                Assert.Equal("654321", form["verify"]);
                Assert.Equal("t-7", form["token"]);
            }
        }
    }
}
