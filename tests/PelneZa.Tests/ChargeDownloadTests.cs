using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Helpers;
using PelneZa.Models;
using Xunit;

namespace PelneZa.Tests
{
    /// <summary>
    /// The paid-download dialog's requests: the download info carries the user's token, and the pay
    /// button's request leaves the purchase to the server.
    /// </summary>
    [Collection("UrlDownload addresses")]
    public class ChargeDownloadTests
    {
        private static HttpListener Listen(out string prefix)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            prefix = $"http://127.0.0.1:{port}/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            return listener;
        }

        private static async Task<(string auth, string body)> AnswerOnce(HttpListener listener, string json)
        {
            var ctx = await listener.GetContextAsync();
            var auth = ctx.Request.Headers["Authorization"];
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream))
                body = reader.ReadToEnd();
            var bytes = Encoding.UTF8.GetBytes(json);
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            return (auth, body);
        }

        [Fact]
        public async Task DownloadInfoIsAskedWithTheUsersToken()
        {
            var listener = Listen(out var prefix);
            try
            {
                var served = AnswerOnce(listener, "{\"status\":1,\"data\":{\"resCount\":2,\"pay\":3,\"payUrl\":\"http://127.0.0.1/pay?t={0}\"}}");
                var ret = await WebRequestHelper.HttpResult<DownloadInfo>(prefix + "api/chrome/download_info", null,
                    new WebHeaderCollection { { "Authorization", "Bearer tok1" } });

                Assert.True(ret.IsOk);
                Assert.Equal(2, ret.data.resCount);
                Assert.Equal(3, ret.data.pay);
                Assert.Equal("Bearer tok1", (await served).auth);
            }
            finally { listener.Close(); }
        }

        [Fact]
        public async Task DownloadInfoWithNoServerIsAFailedResult()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var ret = await WebRequestHelper.HttpResult<DownloadInfo>($"http://127.0.0.1:{port}/api/chrome/download_info", null, new WebHeaderCollection());

            Assert.False(ret.IsOk);
        }

        [Fact]
        public async Task PayRequestNamesTheResourcesAndAnUnpaidReplyGivesNoLinks()
        {
            if (ApiAddress.Main == null)
                ApiAddress.Main = "http://127.0.0.1:1/";
            var downloadhandle = UrlDownload.downloadhandle;
            var listener = Listen(out var prefix);
            try
            {
                var served = AnswerOnce(listener, "{\"status\":0,\"msg\":\"not paid\"}");
                UrlDownload.downloadhandle = prefix + "api/downloadlog/downloadhandle";
                var ret = await LykApi.GetDownloadApi().GetDownloadData(new DownloadParams
                {
                    ll_id = "12,34",
                    pay_type = 2,
                    down_way = (int)DownWayEnum.DirectPath,
                    down_source = (int)DownSourceEnum.PC,
                    down_channel = (int)DownChannelEnum.LiuYunKu
                });

                Assert.False(ret.IsOk);
                Assert.Null(ret.data);
                var body = (await served).body;
                Assert.Contains("ll_id=12%2C34", body);
                Assert.Contains("pay_type=2", body);
                Assert.Contains("down_way=2", body);
                Assert.Contains("down_channel=5", body);
            }
            finally
            {
                UrlDownload.downloadhandle = downloadhandle;
                listener.Close();
            }
        }
    }
}
