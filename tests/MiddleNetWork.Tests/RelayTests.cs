using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MiddleNetWork.Tools;
using WebSocketSharp;
using Xunit;

namespace MiddleNetWork.Tests
{
    public class RelayTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void WebSocketTextReachesBackendAndReplyComesBack()
        {
            var backend = new TcpListener(IPAddress.Loopback, 0);
            backend.Start();
            KuSocketServer.BackendIp = "127.0.0.1";
            KuSocketServer.BackendPort = ((IPEndPoint)backend.LocalEndpoint).Port;
            string backendGot = null;
            var peer = Task.Run(() =>
            {
                using (var client = backend.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var buffer = new byte[1024];
                    int read = stream.Read(buffer, 0, buffer.Length);
                    backendGot = Encoding.UTF8.GetString(buffer, 0, read);
                    var reply = Encoding.UTF8.GetBytes("reply:" + backendGot);
                    stream.Write(reply, 0, reply.Length);
                    Thread.Sleep(2000);
                }
            });

            int port = FreePort();
            var server = new KuSocketServer(IPAddress.Loopback, port);
            try
            {
                Assert.True(server.Start());
                var received = new TaskCompletionSource<string>();
                using (var ws = new WebSocket("ws://127.0.0.1:" + port + "/"))
                {
                    ws.OnMessage += (s, e) => received.TrySetResult(e.Data);
                    ws.Connect();
                    Assert.Equal(WebSocketState.Open, ws.ReadyState);
                    ws.Send("你好 backend");
                    Assert.True(received.Task.Wait(10000), "no reply came back");
                    Assert.Equal("你好 backend", backendGot);
                    Assert.Equal("reply:你好 backend", received.Task.Result);
                }
            }
            finally
            {
                server.Dispose();
                backend.Stop();
            }
        }

        [Fact]
        public void ServesFilesFromWwwroot()
        {
            int port = FreePort();
            var server = new KuSocketServer(IPAddress.Loopback, port);
            KuSocketServer.BackendIp = "127.0.0.1";
            KuSocketServer.BackendPort = FreePort();
            server.AddStaticContent(path: "/", contentPath: Path.Combine(Path.GetDirectoryName(typeof(RelayTests).Assembly.Location), "wwwroot"));
            try
            {
                Assert.True(server.Start());
                using (var http = new HttpClient())
                {
                    var index = http.GetAsync("http://127.0.0.1:" + port + "/").Result;
                    Assert.Equal(HttpStatusCode.OK, index.StatusCode);
                    Assert.Contains("<html>", index.Content.ReadAsStringAsync().Result);
                    Assert.Equal(HttpStatusCode.NotFound, http.GetAsync("http://127.0.0.1:" + port + "/missing.txt").Result.StatusCode);
                }
            }
            finally
            {
                server.Dispose();
            }
        }

        [Fact]
        public void MessageWhileBackendIsDownReconnectsAndLaterMessagesAreRelayed()
        {
            int backendPort = FreePort();
            KuSocketServer.BackendIp = "127.0.0.1";
            KuSocketServer.BackendPort = backendPort;
            int port = FreePort();
            var server = new KuSocketServer(IPAddress.Loopback, port);
            var backend = new TcpListener(IPAddress.Loopback, backendPort);
            try
            {
                Assert.True(server.Start());
                backend.Start();
                using (var ws = new WebSocket("ws://127.0.0.1:" + port + "/"))
                {
                    ws.Connect();
                    ws.Send("first");
                    var accept = backend.AcceptTcpClientAsync();
                    Assert.True(accept.Wait(10000), "no reconnect to the backend");
                    using (var peer = accept.Result)
                    {
                        ws.Send("second");
                        var buffer = new byte[1024];
                        peer.ReceiveTimeout = 10000;
                        int read = peer.GetStream().Read(buffer, 0, buffer.Length);
                        Assert.Equal("second", Encoding.UTF8.GetString(buffer, 0, read));
                    }
                }
            }
            finally
            {
                server.Dispose();
                backend.Stop();
            }
        }
    }
}
