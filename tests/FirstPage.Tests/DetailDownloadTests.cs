using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DownloadManagement;
using DownloadManagement.BlockHelper;
using Xunit;

namespace FirstPage.Tests
{
    public class DetailDownloadTests
    {
        [Fact]
        public void ADownloadThatCompletesIsHeldUnderItsIdWithTheFolderItWasSavedIn()
        {
            var data = new byte[200000];
            new Random(5).NextBytes(data);
            var dir = Path.Combine(Path.GetTempPath(), "detail-dl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var listener = new HttpListener();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(() => Serve(listener, data));
            var done = new ManualResetEventSlim();
            DownloadOperation.DownloadComplete onComplete = f => { if (f.Id == 7301) { LleUtil.Add(f); done.Set(); } };
            DownloadOperation.DownloadError onError = (id, target, e, msg) => { if (id == 7301) done.Set(); };
            DownloadOperation.OnDownloadComplete += onComplete;
            DownloadOperation.OnDownloadError += onError;
            try
            {
                new DownloadOperation().Download(7301, url + "res.bin", Path.Combine(dir, "res.bin"), 1, "7301");
                done.Wait(TimeSpan.FromSeconds(30));

                Assert.True(LleUtil.idStrLst.TryGetValue("7301", out var folder));
                Assert.Equal(dir, folder);
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "res.bin")));
            }
            finally
            {
                DownloadOperation.OnDownloadComplete -= onComplete;
                DownloadOperation.OnDownloadError -= onError;
                listener.Close();
            }
        }

        private static async Task Serve(HttpListener listener, byte[] data)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch { return; }
                var response = context.Response;
                try
                {
                    long start = 0, end = data.Length - 1;
                    var range = context.Request.Headers["Range"];
                    if (range != null)
                    {
                        var parts = range.Substring("bytes=".Length).Split('-');
                        start = long.Parse(parts[0]);
                        if (parts[1].Length > 0) end = Math.Min(end, long.Parse(parts[1]));
                        response.StatusCode = 206;
                        response.AddHeader("Content-Range", $"bytes {start}-{end}/{data.Length}");
                    }
                    response.ContentLength64 = end - start + 1;
                    if (context.Request.HttpMethod != "HEAD")
                        response.OutputStream.Write(data, (int)start, (int)(end - start + 1));
                }
                catch { }
                finally { response.Close(); }
            }
        }
    }
}
