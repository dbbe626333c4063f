using System.Threading.Tasks;
using LocalManagement.Apis.MyAdd;
using PelneZa;
using Xunit;

namespace LocalManagement.Tests
{
    [Collection("ApiAddress.Main")]
    public class HiddenKeyTests
    {
        [Fact]
        public async Task MovingBesideATargetSendsTheTargetAndTheDirectionUnderTheirOwnKeys()
        {
            using (var server = new LoopbackServer("{\"status\":1,\"msg\":\"ok\"}"))
            {
                ApiAddress.Main = server.Url;

                // The target's and the direction's keys are hidden strings: each keeps a key of its own.
                Assert.True(await new PersonalMyAddApi().MoveClassName(1, 2, 3, "up"));

                var body = Assert.Single(server.Requests).Body;
                Assert.Equal(4, body.Split('&').Length);
                Assert.Contains("=3", body);
                Assert.Contains("=up", body);
            }
        }
    }
}
