using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CloudRenderWindows.Tests
{
    public class OssMarkTests
    {
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static async Task<(bool result, string method, JObject body)> Call(int status, string reply)
        {
            int port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            try
            {
                var call = Api.OssMark(77, "filter", $"http://127.0.0.1:{port}/api/ue/v3_1/oss/mark");
                var context = await listener.GetContextAsync();
                string text;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                string method = context.Request.HttpMethod;
                context.Response.StatusCode = status;
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                return (await call, method, JObject.Parse(text));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task MarkIsPostedAsJsonAndServerResultIsReturned()
        {
            var (result, method, body) = await Call(200, "{\"ApiResult\":true,\"Message\":\"ok\"}");

            Assert.True(result);
            Assert.Equal("POST", method);
            Assert.Equal("filter", (string)body["ossMark"]);
            Assert.Equal(77, (long)body["taskId"]);
        }

        [Fact]
        public async Task ServerErrorCountsAsFailure()
        {
            var (result, _, _) = await Call(500, "{\"ApiResult\":true}");

            Assert.False(result);
        }
    }
}
