using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace HttpServerLite.Tests
{
    public class WebserverTests
    {
        [StaticRoute(HttpMethod.GET, "/scanned")]
        public static async Task ScannedRoute(HttpContext ctx)
        {
            await ctx.Response.Send("scanned");
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void StartAndWait(Webserver server)
        {
            server.Start();
            for (int i = 0; i < 100 && !server.IsListening; i++) Thread.Sleep(50);
            Assert.True(server.IsListening);
        }

        private static HttpResponseMessage Send(int port, System.Net.Http.HttpMethod method, string path, string body = null)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                var request = new HttpRequestMessage(method, "http://127.0.0.1:" + port + path);
                if (body != null) request.Content = new StringContent(body);
                var response = client.SendAsync(request).Result;
                response.Content.LoadIntoBufferAsync().Wait();
                return response;
            }
        }

        [Fact]
        public void ServesStaticRouteAndDefaultRoute()
        {
            int port = FreePort();
            using (var server = new Webserver("127.0.0.1", port, async ctx =>
            {
                ctx.Response.StatusCode = 201;
                await ctx.Response.Send("default " + ctx.Request.Method + " " + ctx.Request.Url);
            }))
            {
                server.Routes.Static.AddStatic(HttpMethod.POST, "/echo", async ctx => await ctx.Response.Send("echo:" + ctx.Request.DataAsString));
                StartAndWait(server);

                var echo = Send(port, System.Net.Http.HttpMethod.Post, "/echo", "hello");
                Assert.Equal(HttpStatusCode.OK, echo.StatusCode);
                Assert.Equal("echo:hello", echo.Content.ReadAsStringAsync().Result);

                var other = Send(port, System.Net.Http.HttpMethod.Get, "/other?x=1");
                Assert.Equal(HttpStatusCode.Created, other.StatusCode);
                Assert.Equal("default GET /other?x=1", other.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void SettingsConstructorRegistersAttributeRoutesAndAnswersOthersWith404()
        {
            int port = FreePort();
            using (var server = new Webserver(new WebserverSettings("127.0.0.1", port)))
            {
                StartAndWait(server);
                var scanned = Send(port, System.Net.Http.HttpMethod.Get, "/scanned");
                Assert.Equal(HttpStatusCode.OK, scanned.StatusCode);
                Assert.Equal("scanned", scanned.Content.ReadAsStringAsync().Result);
                Assert.Equal(HttpStatusCode.NotFound, Send(port, System.Net.Http.HttpMethod.Get, "/missing").StatusCode);
            }
        }

        [Fact]
        public void FailingRouteGives500AndRaisesException()
        {
            int port = FreePort();
            Exception seen = null;
            using (var server = new Webserver("127.0.0.1", port, ctx => { throw new InvalidOperationException("boom"); }))
            {
                server.Events.Exception += (s, e) => seen = e.Exception;
                StartAndWait(server);
                Assert.Equal(HttpStatusCode.InternalServerError, Send(port, System.Net.Http.HttpMethod.Get, "/").StatusCode);
                Assert.IsType<InvalidOperationException>(seen);
            }
        }

        [Fact]
        public void BlacklistedClientIsDisconnectedWithoutAnswer()
        {
            int port = FreePort();
            bool routed = false;
            var settings = new WebserverSettings("127.0.0.1", port) { BlacklistedIpAddress = "127.0.0.1" };
            using (var server = new Webserver(settings))
            {
                server.Routes.Default = async ctx => { routed = true; await ctx.Response.Send("no"); };
                StartAndWait(server);
                Assert.ThrowsAny<Exception>(() => Send(port, System.Net.Http.HttpMethod.Get, "/"));
                Assert.False(routed);
            }
        }
    }
}
