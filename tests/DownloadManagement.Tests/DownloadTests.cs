using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DownloadManagement.BlockHelper;
using Xunit;

namespace DownloadManagement.Tests
{
    /// <summary>
    /// Serves one byte array at every path on 127.0.0.1, answering HEAD and ranged GETs.
    /// </summary>
    internal sealed class RangeServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly byte[] data;
        public readonly ConcurrentBag<long> RangeStarts = new ConcurrentBag<long>();
        public readonly string BaseUrl;

        public RangeServer(byte[] data)
        {
            this.data = data;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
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
                    RangeStarts.Add(start);
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", $"bytes {start}-{end}/{data.Length}");
                }
                response.ContentLength64 = end - start + 1;
                if (context.Request.HttpMethod != "HEAD")
                    response.OutputStream.Write(data, (int)start, (int)(end - start + 1));
            }
            finally
            {
                response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class DownloadTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);

        private static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "dm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static byte[] RandomBytes(int length)
        {
            var bytes = new byte[length];
            new Random(length).NextBytes(bytes);
            return bytes;
        }

        private static byte[] ZipOf(byte[] content)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                using (var entry = zip.CreateEntry("model.max", CompressionLevel.NoCompression).Open())
                    entry.Write(content, 0, content.Length);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Queues ids one after another on one DownloadOperation and returns what OnDownloadComplete
        /// handed out for each, or null for an id that never completed.
        /// </summary>
        private static ServerDownloadFile[] DownloadEach(RangeServer server, string dir, params string[] names)
        {
            var operation = new DownloadOperation();
            var results = new ServerDownloadFile[names.Length];
            var done = new AutoResetEvent(false);
            DownloadOperation.DownloadComplete onComplete = f => { if (f.Id >= 9000 && f.Id < 9000 + names.Length) { results[f.Id - 9000] = f; done.Set(); } };
            DownloadOperation.DownloadError onError = (id, target, e, msg) => { if (id >= 9000 && id < 9000 + names.Length) done.Set(); };
            DownloadOperation.OnDownloadComplete += onComplete;
            DownloadOperation.OnDownloadError += onError;
            try
            {
                for (var i = 0; i < names.Length; i++)
                {
                    operation.Download(9000 + i, server.BaseUrl + names[i], Path.Combine(dir, names[i]), 1, "alias");
                    done.WaitOne(Timeout);
                    // Let the worker find the queue empty and end before the next item is queued.
                    Thread.Sleep(300);
                }
            }
            finally
            {
                DownloadOperation.OnDownloadComplete -= onComplete;
                DownloadOperation.OnDownloadError -= onError;
            }
            return results;
        }

        [Fact]
        public void MultiBlockZipArrivesIdenticalAndCompleteNamesItsFolder()
        {
            var data = ZipOf(RandomBytes(2500000));
            var dir = NewFolder();
            var verified = 0;
            DownloadOperation.DoVerify onVerify = (id, path) => { if (id == 9000) verified++; };
            DownloadOperation.OnDoVerify += onVerify;
            using (var server = new RangeServer(data))
            {
                try
                {
                    var file = DownloadEach(server, dir, "res.zip")[0];

                    Assert.NotNull(file);
                    Assert.Equal(dir, file.SavePath);
                    Assert.Equal(1, verified);
                    Assert.Equal(3, server.RangeStarts.Count);
                    Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "res.zip")));
                    Assert.Equal(new[] { "res.zip" }, Directory.GetFiles(dir).Select(Path.GetFileName).ToArray());
                }
                finally
                {
                    DownloadOperation.OnDoVerify -= onVerify;
                }
            }
        }

        [Fact]
        public void SecondDownloadAfterTheFirstAlsoCompletes()
        {
            var data = RandomBytes(300000);
            var dir = NewFolder();
            using (var server = new RangeServer(data))
            {
                var files = DownloadEach(server, dir, "a.bin", "b.bin");

                Assert.NotNull(files[0]);
                Assert.NotNull(files[1]);
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "b.bin")));
            }
        }

        [Fact]
        public void CorruptZipIsReportedAsAnErrorAndDeleted()
        {
            var data = RandomBytes(200000);
            var dir = NewFolder();
            string target = null;
            DownloadOperation.DownloadError onError = (id, t, e, msg) => { if (id == 9000) target = t; };
            DownloadOperation.OnDownloadError += onError;
            using (var server = new RangeServer(data))
            {
                try
                {
                    var file = DownloadEach(server, dir, "bad.zip")[0];

                    Assert.Null(file);
                    Assert.Equal(FileStatus.DownloadDecompressError.ToString(), target);
                    for (var i = 0; i < 50 && File.Exists(Path.Combine(dir, "bad.zip")); i++) Thread.Sleep(100);
                    Assert.False(File.Exists(Path.Combine(dir, "bad.zip")));
                }
                finally
                {
                    DownloadOperation.OnDownloadError -= onError;
                }
            }
        }

        [Fact]
        public void ResumedDownloadSkipsTheBlocksTheCacheFileMarksDone()
        {
            const int block = 1024 * 1024;
            var data = RandomBytes(3 * block);
            var dir = NewFolder();
            var partial = Path.Combine(dir, "res.downloading");
            var onDisk = new byte[data.Length];
            Array.Copy(data, block, onDisk, block, block);
            File.WriteAllBytes(partial, onDisk);
            using (var cache = File.Create(partial + ".blocks"))
                Formatter.ByteSerialize(cache, new Block[] { null, new Block { Start = block, End = 2 * block, Length = block, MaxLength = data.Length }, null });

            using (var server = new RangeServer(data))
            {
                var url = new Uri(server.BaseUrl + "res.bin");
                var file = new ServerDownloadFile { Id = 1, Url = url, OriginUrl = url, SavePath = Path.Combine(dir, "res.bin"), Suffix = ".bin" };
                var result = new BlockDownload().InitializationDownload(file).Result;

                Assert.True(result.Result);
                Assert.Equal(new long[] { 0, 2 * block }, server.RangeStarts.OrderBy(s => s).ToArray());
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "res.bin")));
                Assert.False(File.Exists(partial + ".blocks"));
            }
        }

        [Fact]
        public void ResumedPartBlockCountsOnlyItsBytesSoProgressEndsAtTheFileSize()
        {
            const int block = 1024 * 1024;
            var data = RandomBytes(2 * block);
            var dir = NewFolder();
            var partial = Path.Combine(dir, "res.downloading");
            var onDisk = new byte[data.Length];
            Array.Copy(data, block, onDisk, block, block / 2);
            File.WriteAllBytes(partial, onDisk);
            using (var cache = File.Create(partial + ".blocks"))
                Formatter.ByteSerialize(cache, new Block[] { null, new Block { Start = block, End = block + block / 2, Length = block, MaxLength = data.Length } });

            using (var server = new RangeServer(data))
            {
                var url = new Uri(server.BaseUrl + "res.bin");
                var file = new ServerDownloadFile { Id = 1, Url = url, OriginUrl = url, SavePath = Path.Combine(dir, "res.bin"), Suffix = ".bin" };
                var download = new BlockDownload();
                var result = download.InitializationDownload(file).Result;

                Assert.True(result.Result);
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "res.bin")));
                Assert.Equal(data.Length, download.DownloadSize);
            }
        }

        [Fact]
        public void ServerErrorCodesGetTheirText()
        {
            Assert.StartsWith("http响应返回状态为：503service unavailable(", HttpCodeHelper.CodeString(503));
        }
    }
}
