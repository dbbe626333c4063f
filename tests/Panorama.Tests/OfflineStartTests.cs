using System.Threading.Tasks;
using Panorama.API;
using PelneZa;
using Xunit;

namespace Panorama.Tests
{
    public class OfflineStartTests
    {
        /// <summary>
        /// The panorama section's first call on an offline start (no server, nobody signed in):
        /// a failed result instead of a throw.
        /// </summary>
        [Fact]
        public async Task CategoriesWithNoServerAndNoSigninGiveTheFailedResult()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            ApiAddress.Main = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            GlobalInfo.UserInfo = null;

            Assert.False((await new PersonalPanorama().PanoramaClass()).IsOk);
        }
    }
}
