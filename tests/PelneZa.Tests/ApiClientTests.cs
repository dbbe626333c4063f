using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using PelneZa;
using Xunit;

namespace PelneZa.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that answers every request once with the given JSON and keeps the request.
    /// </summary>
    internal sealed class OneShotServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public string Prefix { get; }
        public string Method { get; private set; }
        public string Path { get; private set; }
        public string Body { get; private set; }

        public OneShotServer(string json)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Prefix = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Prefix);
            _listener.Start();
            Task.Run(async () =>
            {
                var ctx = await _listener.GetContextAsync();
                Method = ctx.Request.HttpMethod;
                Path = ctx.Request.Url.PathAndQuery;
                using (var reader = new StreamReader(ctx.Request.InputStream))
                    Body = reader.ReadToEnd();
                var bytes = Encoding.UTF8.GetBytes(json);
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            });
        }

        public void Dispose() => _listener.Close();
    }

    public class ApiClientTests
    {
        [Fact]
        public async Task PostSendsTheParametersAsAForm()
        {
            using (var server = new OneShotServer("{\"status\":1,\"msg\":\"ok\",\"data\":{\"user_id\":5}}"))
            {
                ApiAddress.Main = server.Prefix;
                var result = await new ApiClient().PostAsync<WebResult>("api/user/signin", new { number = "13800000000", password = "secret" });

                Assert.True(result.IsOk);
                Assert.Equal("ok", result.Message);
                Assert.Equal("POST", server.Method);
                Assert.Equal("/api/user/signin", server.Path);
                Assert.Equal("number=13800000000&password=secret", server.Body);
            }
        }

        [Fact]
        public async Task FailedStatusIsNotOk()
        {
            using (var server = new OneShotServer("{\"status\":0,\"msg\":\"wrong password\"}"))
            {
                var result = await new ApiClient().GetAsync<WebResult>(server.Prefix + "api/x", new { id = 3, name = "a b" });

                Assert.False(result.IsOk);
                Assert.Equal("wrong password", result.Message);
                Assert.Equal("GET", server.Method);
                Assert.Equal("/api/x?id=3&name=a%20b", server.Path);
            }
        }

        [Fact]
        public async Task SigninPostsTheAccountToTheUserApi()
        {
            using (var server = new OneShotServer("{\"status\":1,\"msg\":\"ok\",\"data\":{\"user_id\":5}}"))
            {
                ApiAddress.User = server.Prefix.TrimEnd('/');
                var result = await LykApi.GetUserApi().Signin("13800000000", "secret");

                Assert.True(result.IsOk);
                Assert.Equal("/api/user/signin", server.Path);
                Assert.Equal("number=13800000000&password=secret", server.Body);
            }
        }

        [Fact]
        public async Task RequestToAClosedPortGivesDefault()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Assert.Null(await new ApiClient().PostAsync<WebResult>($"http://127.0.0.1:{port}/api/user/signin", new { number = "1" }));
        }

        [Fact]
        public void UnparsableReplyGivesNull()
        {
            Assert.Null("<html>".JsonTo<WebResult>());
        }

        [Fact]
        public void DownloadUrlsAreBuiltOnTheMainAddress()
        {
            ApiAddress.Main = "http://127.0.0.1:1/";
            Assert.Equal("http://127.0.0.1:1/module/Tag/index", UrlDownload.tag_list);
        }
    }
}
