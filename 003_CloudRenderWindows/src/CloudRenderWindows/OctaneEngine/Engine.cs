using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace CloudRenderWindows.OctaneEngine
{
    /// <summary>
    /// 分块下载：服务器支持 Range 时按 Parts 把文件分成若干段并行下载到同一文件，否则整体下载；
    /// 每段失败时最多重试 NumRetries 次，进度与结果通过配置里的回调报告
    /// </summary>
    public static class Engine
    {
        public static async Task<bool> DownloadFile(string url, CancellationTokenSource cancelTokenSource, string outFile, OctaneConfiguration config)
        {
            config = config ?? new OctaneConfiguration();
            CancellationToken token = cancelTokenSource?.Token ?? CancellationToken.None;
            var handler = new HttpClientHandler();
            if (config.UseProxy && config.Proxy != null)
            {
                handler.Proxy = config.Proxy;
                handler.UseProxy = true;
            }
            long total = 0;
            bool ok = false;
            using (var client = new HttpClient(handler))
            using (var buffers = new ObjectPool<byte[]>(() => new byte[config.BufferSize > 0 ? config.BufferSize : 8192]))
            {
                try
                {
                    bool ranged = false;
                    using (var head = await client.SendAsync(new HttpRequestMessage(HttpMethod.Head, url), token))
                    {
                        head.EnsureSuccessStatusCode();
                        total = head.Content.Headers.ContentLength ?? 0;
                        ranged = head.Headers.AcceptRanges.Contains("bytes") && total > 0;
                    }
                    string dir = Path.GetDirectoryName(Path.GetFullPath(outFile));
                    Directory.CreateDirectory(dir);
                    using (var file = new FileStream(outFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        if (ranged)
                        {
                            file.SetLength(total);
                        }
                    }
                    int parts = ranged ? Math.Max(1, config.Parts) : 1;
                    var ranges = new List<ByteRange>();
                    long size = ranged ? (total + parts - 1) / parts : 0;
                    for (int i = 0; i < parts; i++)
                    {
                        long start = i * size;
                        if (ranged && start >= total)
                            break;
                        ranges.Add(new ByteRange(start, ranged ? Math.Min(total, start + size) - 1 : -1));
                    }
                    long done = 0;
                    await Parallel.ForEachAsync(ranges, new ParallelOptions { MaxDegreeOfParallelism = parts, CancellationToken = token }, async (range, ct) =>
                    {
                        for (int attempt = 0; ; attempt++)
                        {
                            long written = 0;
                            try
                            {
                                var request = new HttpRequestMessage(HttpMethod.Get, url);
                                if (range.End >= 0)
                                {
                                    request.Headers.Range = new RangeHeaderValue(range.Start, range.End);
                                }
                                using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, ct))
                                {
                                    response.EnsureSuccessStatusCode();
                                    using (var input = await response.Content.ReadAsStreamAsync(ct))
                                    using (var file = new FileStream(outFile, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                                    {
                                        file.Position = range.Start;
                                        byte[] buffer = buffers.Get();
                                        try
                                        {
                                            int read;
                                            while ((read = await input.ReadAsync(buffer, 0, buffer.Length, ct)) > 0)
                                            {
                                                await file.WriteAsync(buffer, 0, read, ct);
                                                written += read;
                                                config.DownloadingCallback?.Invoke(read);
                                                long now = Interlocked.Add(ref done, read);
                                                if (config.ShowProgress && total > 0)
                                                {
                                                    config.ProgressCallback?.Invoke((double)now / total);
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            buffers.Return(buffer);
                                        }
                                    }
                                }
                                return;
                            }
                            catch (Exception) when (!ct.IsCancellationRequested && attempt < config.NumRetries)
                            {
                                Interlocked.Add(ref done, -written);
                            }
                        }
                    });
                    ok = true;
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            config.DoneCallback?.Invoke(ok, total);
            return ok;
        }
    }
}
