/*
 * Downloads one remote file as 1 MiB byte ranges written into a preallocated file, and records
 * each block's progress in a side cache file so an interrupted download can resume.
 * InitializationDownload gets the length with a HEAD request, falling back to GET, and then calls
 * DownloadClient. DownloadClient renames the save path to a .downloading name, prepares the file
 * and cache through ReadFileSync, and starts one DownloadBlockAsync per block, with a semaphore
 * letting four transfer at once. Each received buffer goes through WriteBlock, which writes it at
 * its offset under a lock and reserializes the block array. When CheckBlocks finds every block
 * complete, the file is moved to its final name and the cache is deleted; the block array,
 * progress total, host and failure count are instance state shared by all these calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace DownloadManagement.BlockHelper
{
    /// <summary>
    /// Every event is raised null-conditionally, so a caller may subscribe to any subset of them.
    /// </summary>
    public class BlockDownload : IDisposable
    {
        /// <summary>
        /// EN: Total progress
        /// 
        /// CN: 总进度
        /// </summary>
        public float DownloadSize
        {
            get
            {
                // Counts bytes received across all blocks, plus the bytes of any cached blocks
                // loaded at resume.
                return size;
            }
        }
        /// <summary>
        /// EN: Number of download retries
        /// 
        /// CN: 下载重试次数
        /// </summary>
        private int fails;
        /// <summary>
        /// EN: Host header used when the DNS is switched
        /// 
        /// CN: 切换DNS时使用的主机头
        /// </summary>
        private string host;
        /// <summary>
        /// EN: Total progress
        /// 
        /// CN: 总进度
        /// </summary>
        private volatile float size;
        /// <summary>
        /// One slot per block index; a null slot means nothing of that block is recorded yet. The
        /// first DownloadBlockAsync creates it, ReadFileSync can replace it with the deserialized
        /// cache, and DownloadClient resets it to null when the check fails so the next attempt
        /// reloads from the cache file.
        /// </summary>
        private volatile Block[] blocksRey;
        public event DownloadStateUpdateEvent OnDownloadStateUpdateEvent;
        public event DownloadUpdateEvent OnDownloadUpdateEvent;
        public event DownloadErrorEvent OnDownloadErrorEvent;
        public event DownloadLogEvent OnDownloadLogEvent;

        /// <summary>
        /// EN: Temporary file name
        /// CN: 临时文件名
        /// </summary>
        private string tempPath;
        /// <summary>
        /// EN: Temporary file name
        /// CN: 临时文件名
        /// </summary>
        public string TempPath { get { return tempPath; } }
        /// <summary>
        /// HTTP client
        /// </summary>
        private static readonly System.Net.Http.HttpClient CLIENT = new System.Net.Http.HttpClient();
        /// <summary>
        /// EN: Semaphore class to limit the total download count
        /// 
        /// CN: 信号量类，用于继续下载线程控制(下载线程计数)
        /// </summary>
        private readonly System.Threading.SemaphoreSlim signal;
        /// <summary>
        /// Recreated for each DownloadClient call; any block that fails cancels it, which aborts
        /// the sends and reads of the other blocks in that attempt.
        /// </summary>
        private System.Threading.CancellationTokenSource cancellationToken;
        /// <summary>
        /// Serializes WriteBlock so file writes and cache serialization from concurrent blocks do
        /// not interleave.
        /// </summary>
        private object syncRoot;
        private bool disposed;
        /// <summary>
        /// Read only by the constructor as the semaphore capacity, so changing it later has no
        /// effect on existing instances.
        /// </summary>
        private static int downloadCount = 4;
        private static int bufferSize = 8192;
        /// <summary>
        /// Range size per block; for example a 2,621,440-byte file gives blocks of 1,048,576,
        /// 1,048,576 and 524,288 bytes.
        /// </summary>
        private static int blockSize = 1024 * 1024;

        public BlockDownload()
        {
            host = string.Empty;
            tempPath = string.Empty;
            signal = new System.Threading.SemaphoreSlim(downloadCount);
            syncRoot = new object();
        }
        /// <summary>
        /// EN: Initialize file download
        /// 
        /// CN: 初始化文件下载
        /// </summary>
        /// <param name="file">EN: File information from the server
        /// 
        /// CN: 文件信息从服务器
        /// </param>
        /// <param name="hasSwitchDNS">EN: DNS switch sign
        /// 
        /// CN: DNS切换标记
        /// </param>
        public async System.Threading.Tasks.Task<SaveFileResult> InitializationDownload(ServerDownloadFile file, bool hasSwitchDNS = false)
        {
            // Null input returns null rather than a SaveFileResult, so callers must check for it.
            if (file == null) return null;
            var result = new SaveFileResult() { Result = false, Continue = true };
            // Kept for the Host header: HEAD and GET requests send it only on switched attempts,
            // while block requests send it whenever it is non-empty.
            host = file.OriginUrl?.Authority ?? string.Empty;
            // The argument is always overwritten, so the first attempt never overrides Host; the
            // flag then alternates on every pass.
            hasSwitchDNS = false;
            do
            {
                try
                {
                    // Every pass after the first waits 600 ms before asking for the length again.
                    if (fails > 0)
                    {
                        OnDownloadLogEvent?.Invoke(file.Id, "Retrying the download, attempt " + fails);
                        await Task.Delay(TimeSpan.FromMilliseconds(600));
                    }
                    OnDownloadLogEvent?.Invoke(file.Id, "Getting the length of the target file");
                    using (var request = new HttpRequestMessage(HttpMethod.Head, file.Url))
                    {
                        if (hasSwitchDNS)
                        {
                            request.Headers.Host = host;
                        }
                        request.Headers.Add("Accept", "*/*");
                        request.Headers.Referrer = new Uri("https://files.example/");
                        // Only the headers are needed here, so the body is not read.
                        var response = await CLIENT.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
                        var totallength = response.Content.Headers.ContentLength;
                        // A missing length is thrown as an exception so the catch below counts it
                        // as a failed attempt.
                        if (totallength == null)
                        {
                            throw new InvalidOperationException();
                        }
                        // A length of 0 or 1 is treated as unreliable and asked for again with a
                        // GET, whose Content-Length replaces it.
                        if (totallength.Value <= 1)
                        {
                            OnDownloadLogEvent?.Invoke(file.Id, "The length of the target file is invalid, requesting it again");
                            using (var retryRequest = new HttpRequestMessage(HttpMethod.Get, file.Url))
                            {
                                if (hasSwitchDNS)
                                {
                                    retryRequest.Headers.Host = host;
                                }
                                retryRequest.Headers.Add("Accept", "*/*");
                                retryRequest.Headers.Referrer = new Uri("https://files.example/");
                                var retryResponse = await CLIENT.SendAsync(retryRequest, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
                                totallength = retryResponse.Content.Headers.ContentLength;
                                if (totallength == null)
                                {
                                    throw new InvalidOperationException();
                                }
                            }
                        }
                        OnDownloadLogEvent?.Invoke(file.Id, "The length of the target file is " + totallength.Value);
                        file.Length = totallength.Value;
                        OnDownloadStateUpdateEvent?.Invoke(file, State.Start);
                        // Blocks on the download instead of awaiting it; its result decides
                        // whether the loop repeats.
                        result = DownloadClient(file).Result;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are swallowed and retried until the failure count exceeds 10,
                    // then reported once and the caller is told not to continue.
                    if (fails > 10)
                    {
                        OnDownloadErrorEvent?.Invoke(file.Id, "Downloading the target file has failed", ex);
                        return new SaveFileResult() { Result = false, Continue = false };
                    }
                }
                // Counted on every pass, success or not; the host override flips for the next one.
                fails += 1;
                hasSwitchDNS = !hasSwitchDNS;
            }
            while (!result.Result && result.Continue && fails < 11);
            // Also reports when DownloadClient returned Continue = false, which happens when it
            // hit an exception.
            if (fails >= 11 || !result.Continue)
            {
                OnDownloadErrorEvent?.Invoke(file.Id, "Downloading the target file has failed", new Exception("Too many download retries"));
            }
            return result;
        }
        /// <summary>
        /// EN: Downloading real files
        /// 
        /// CN: 下载真实文件
        /// </summary>
        /// <param name="file">EN: File information from the server
        /// 
        /// CN: 文件信息从服务器
        /// </param>
        private async System.Threading.Tasks.Task<SaveFileResult> DownloadClient(ServerDownloadFile file)
        {
            try
            {
                var tempSuffix = ".downloading";
                // Replaces every occurrence of the suffix in the path; with suffix ".zip", "a.zip"
                // becomes "a.downloading".
                file.SavePath = file.SavePath.Replace(file.Suffix, tempSuffix);
                cancellationToken = new CancellationTokenSource();
                ReadFileSync(file.Id, file.SavePath, file.Length);
                // Ceiling division; 2,621,440 bytes gives (2,621,440 + 1,048,575) / 1,048,576 = 3
                // blocks.
                var chunks = (int)((file.Length + blockSize - 1L) / blockSize);
                OnDownloadLogEvent?.Invoke(file.Id, "Splitting the target file into download blocks");
                // Select is lazy; ToList starts every block task at once, and each then waits on
                // the semaphore inside.
                var tasks = Enumerable.Range(0, chunks).Select(i =>
                {
                    long start = (long)i * blockSize;
                    // Only the last block can be shorter; in the 3-block example it starts at
                    // 2,097,152, has 524,288 bytes and ends at inclusive offset 2,621,439.
                    int length = (int)Math.Min(blockSize, file.Length - start);
                    long end = start + length - 1;
                    return DownloadBlockAsync(file.Id, start, end, length, file.Length, file.Url, file.SavePath, i, chunks, cancellationToken);
                }).ToList();
                OnDownloadLogEvent?.Invoke(file.Id, "Waiting for all download blocks");
                // Block tasks catch their own errors, so WhenAll does not fail for a broken block;
                // completeness is judged by CheckBlocks from the shared array.
                await Task.WhenAll(tasks).ConfigureAwait(true);
                if (!CheckBlocks(blocksRey))
                {
                    OnDownloadLogEvent?.Invoke(file.Id, "Checking the download blocks has failed " + new Exception("Some download blocks are incomplete"));
                    blocksRey = null;
                    // Continue stays true so InitializationDownload retries, and the next pass
                    // resumes from the cache file.
                    return new SaveFileResult() { Result = false, Continue = true };
                }
                OnDownloadLogEvent?.Invoke(file.Id, "Download of the target file completed " + file.SavePath);
                var savePath = file.SavePath.Replace(tempSuffix, file.Suffix);
                // The existing final file is deleted first because File.Move without an overwrite
                // flag throws when the destination exists.
                if (File.Exists(savePath))
                {
                    File.Delete(savePath);
                }
                File.Move(file.SavePath, savePath);
                file.SavePath = savePath;
                // Verify and Decompress are only signalled here, back to back before Complete;
                // this class itself neither verifies nor unpacks.
                if (Path.GetExtension(file.Url.AbsolutePath).ToLower().Equals(".zip")
                    || Path.GetExtension(file.Url.OriginalString).ToLower().Equals(".zip"))
                {
                    OnDownloadStateUpdateEvent?.Invoke(file, State.Verify);
                    OnDownloadStateUpdateEvent?.Invoke(file, State.Decompress);
                }
                OnDownloadStateUpdateEvent?.Invoke(file, State.Complete);
                // The cache file is deleted only after a successful move, so a failed attempt
                // keeps its resume data.
                RemoveTempFile();
                return new SaveFileResult() { Result = true, Continue = true };
            }
            catch (Exception ex)
            {
                OnDownloadLogEvent?.Invoke(file.Id, "Downloading the target file has failed " + ex.Message + "\r\n" + ex.StackTrace);
                // Continue = false ends the retry loop in InitializationDownload, which then
                // raises the error event.
                return new SaveFileResult() { Result = false, Continue = false };
            }
        }
        /// <summary>
        /// EN: Create the target file and load the cached download blocks
        /// 
        /// CN: 创建目标文件并读取缓存的下载块
        /// </summary>
        /// <param name="id">EN: Unique identification
        /// 
        /// CN: 唯一标识
        /// </param>
        /// <param name="savePath">EN: Target save address
        /// 
        /// CN: 目标保存地址
        /// </param>
        /// <param name="totallength">EN: Total length of file to be downloaded
        /// 
        /// CN: 要下载的文件总长度
        /// </param>
        private void ReadFileSync(int id, string savePath, long totallength)
        {
            // The cache file sits beside the partial file with a ".blocks" suffix appended.
            tempPath = savePath + ".blocks";
            var directory = Directory.GetParent(savePath).FullName;
            // A new file is sized to the full length up front so blocks can be written at any
            // offset in any order; an existing file is kept as is so its data can be resumed.
            if (!File.Exists(savePath))
            {
                OnDownloadLogEvent?.Invoke(id, "Creating the target file");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                using (var target = new FileStream(savePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    target.SetLength(totallength);
                }
                OnDownloadLogEvent?.Invoke(id, "Created the target file " + savePath);
            }
            // Skips loading when the array is already in memory or no cache exists.
            if (blocksRey != null || !File.Exists(tempPath))
            {
                return;
            }
            OnDownloadLogEvent?.Invoke(id, "Found the cache file " + tempPath);
            try
            {
                FileHelper.SetFileNormal(tempPath);
                using (var caches = new FileStream(tempPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    // Anything that is not a Block array deserializes to null, and every block
                    // then starts fresh.
                    blocksRey = Formatter.ByteDeserialize(caches) as Block[];
                    if (blocksRey != null && blocksRey.Length != 0)
                    {
                        OnDownloadLogEvent?.Invoke(id, "Loading cached download blocks " + blocksRey.Length);
                        // Seeds progress from cached data; a block with Start 0 and End 1,048,576
                        // adds 1,048,576 bytes.
                        size = blocksRey.Sum(item => item == null ? 0 : item.End - item.Start);
                    }
                }
            }
            catch (Exception ex)
            {
                // An unreadable cache is deleted and the array cleared, so the whole file is
                // downloaded again.
                OnDownloadLogEvent?.Invoke(id, "Reading the cache file has failed " + ex.Message);
                RemoveTempFile();
                blocksRey = null;
            }
        }
        /// <summary>
        /// EN: Download target file via offset
        /// 
        /// CN: 通过偏移下载目标文件
        /// </summary>
        /// <param name="id">EN: Unique identification
        /// 
        /// CN: 唯一标识
        /// </param>
        /// <param name="start">EN: Offset start location
        /// 
        /// CN: 偏移开始位置
        /// </param>
        /// <param name="end">EN: Offset end position
        /// 
        /// CN: 偏移结束位置
        /// </param>
        /// <param name="length">EN: Offset length
        /// 
        /// CN: 偏移长度
        /// </param>
        /// <param name="maxLength">EN: Total file length
        /// 
        /// CN: 文件总长度
        /// </param>
        /// <param name="url">EN: Download resource address
        /// 
        /// CN: 下载资源地址
        /// </param>
        /// <param name="savePath">EN: Target save address
        /// 
        /// CN: 目标保存地址
        /// </param>
        /// <param name="index">EN: Thread position
        /// 
        /// CN: 线程位置
        /// </param>
        /// <param name="chunks">EN: Number of threads
        /// 
        /// CN: 线程总数
        /// </param>
        private async System.Threading.Tasks.Task<Block> DownloadBlockAsync(int id, long start, long end, int length, long maxLength, System.Uri url, string savePath, int index, int chunks, System.Threading.CancellationTokenSource cancellationToken)
        {
            // Acquired before touching the shared array; every path below releases it exactly
            // once, through the early return or the finally.
            await signal.WaitAsync().ConfigureAwait(false);
            Block cache = null;
            if (blocksRey == null)
            {
                blocksRey = new Block[chunks];
            }
            else
            {
                cache = blocksRey[index];
            }
            // A block is complete when End reaches Start + Length; Start 1,048,576, Length
            // 1,048,576 and End 2,097,152 returns the cached block without a request.
            if (cache != null && cache.End == cache.Start + cache.Length)
            {
                signal.Release();
                return cache;
            }
            try
            {
                try
                {
                    // End is the exclusive next offset, so a partial block resumes at the first
                    // byte not yet recorded.
                    var position = cache != null ? cache.End : start;
                    using (var requestMessageRequest = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        if (!string.IsNullOrEmpty(host))
                        {
                            requestMessageRequest.Headers.Host = host;
                        }
                        requestMessageRequest.Headers.Add("Accept", "*/*");
                        requestMessageRequest.Headers.Referrer = new Uri("https://files.example/");
                        // The Range end is inclusive, matching the end computed in DownloadClient.
                        requestMessageRequest.Headers.Range = new RangeHeaderValue(position, end);
                        // Without a completion option the whole ranged body, at most one block, is
                        // buffered before the stream is returned.
                        using (var responseMessage = await CLIENT.SendAsync(requestMessageRequest, cancellationToken.Token).ConfigureAwait(false))
                        using (var caches = await responseMessage.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        {
                            while (caches.CanRead)
                            {
                                var buffer = new byte[bufferSize];
                                var receive = await caches.ReadAsync(buffer, 0, bufferSize, cancellationToken.Token).ConfigureAwait(false);
                                if (receive == 0) { break; }
                                size = size + receive;
                                // Rounded to two decimals before scaling; 873,813 of 2,621,440
                                // gives 0.3333, rounded to 0.33 and reported as 33.
                                var percent = (float)(Math.Round(size * 1d / maxLength, 2) * 100d);
                                OnDownloadUpdateEvent?.Invoke(id, receive, size, percent);
                                // A fresh Block per buffer, whose End is the exclusive offset just
                                // past the bytes about to be written.
                                cache = new Block
                                {
                                    Start = start,
                                    End = position + receive,
                                    Length = length,
                                    MaxLength = maxLength,
                                    SavePath = savePath
                                };
                                WriteBlock(id, position, buffer, receive, cache, index);
                                position += receive;
                                // Any received data resets the retry counter used by
                                // InitializationDownload.
                                fails = 0;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Cancellation messages are not logged, so the cancellations that one failing
                    // block causes in the others do not flood the log.
                    if (!ex.Message.Equals("The operation was canceled."))
                    {
                        OnDownloadLogEvent?.Invoke(id, "Downloading block data on a target file has failed " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    // Stops the other blocks of this attempt; this block returns whatever partial
                    // cache it reached.
                    cancellationToken.Cancel();
                }
            }
            finally
            {
                signal.Release();
            }
            // DownloadClient ignores this return value and reads the shared array instead.
            return cache;
        }
        /// <summary>
        /// EN: Save the full stream data to the file
        /// 
        /// CN: 将流的完整数据保存到文件
        /// </summary>
        /// <param name="id">EN: Unique identification
        /// 
        /// CN: 唯一标识
        /// </param>
        /// <param name="position">EN: Stream length
        /// 
        /// CN: 流长度
        /// </param>
        /// <param name="buffer">EN: Read target bytes
        /// 
        /// CN: 读取的目标字节
        /// </param>
        /// <param name="save">EN: Number of bytes to be saved
        /// 
        /// CN: 要保存的字节数
        /// </param>       
        /// <param name="cache">EN: batch download block
        /// 
        /// CN: 批量下载目标块
        /// </param> 
        /// <param name="down">EN: current index
        /// 
        /// CN: 当前索引
        /// </param> 
        private void WriteBlock(int id, long position, byte[] buffer, int save, Block cache, int down)
        {
            lock (syncRoot)
            {
                var saved = false;
                while (!saved)
                {
                    try
                    {
                        // FileMode.Open requires the file ReadFileSync created, and the file is
                        // reopened for each buffer.
                        using (var temp = new FileStream(cache.SavePath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                        {
                            temp.Seek(position, SeekOrigin.Begin);
                            temp.Write(buffer, 0, save);
                            temp.Flush();
                        }
                        // The array is serialized before this block's slot is updated, so the
                        // cache file records this block as of its previous write, and a resume
                        // rewrites at most the last buffer.
                        using (var fs = new FileStream(tempPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                        {
                            Formatter.ByteSerialize(fs, blocksRey);
                        }
                        blocksRey[down] = cache;
                        saved = true;
                    }
                    catch (Exception ex)
                    {
                        // For this error code the file is passed to FileHelper.SetFileNormal, and
                        // the write is retried when that returns true.
                        if (ex.HResult == -2147024891 && FileHelper.SetFileNormal(cache.SavePath))
                        {
                            continue;
                        }
                        // This error code is logged as the file being in use and retried without
                        // limit while the lock is held.
                        if (ex.HResult == -2147024864)
                        {
                            OnDownloadLogEvent?.Invoke(id, "The target file is in use, writing again " + ex.Message + "\r\n" + ex.StackTrace);
                            continue;
                        }
                        // These two codes, and any other error below, are logged and rethrown to
                        // DownloadBlockAsync, which cancels the attempt.
                        if (ex.HResult == -2147024893 || ex.HResult == -2147024784)
                        {
                            OnDownloadLogEvent?.Invoke(id, "Writing the target file has failed " + ex.Message + "\r\n" + ex.StackTrace);
                            throw;
                        }
                        OnDownloadLogEvent?.Invoke(id, string.Format("Writing block data has failed {0} {1}\r\n{2}", new Exception(string.Format("Block {0} in {1}", down, cache.SavePath)), ex.Message, ex.StackTrace));
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// EN: Check if all files were downloaded successfully
        /// 
        /// CN: 检查所有文件是否下载成功
        /// </summary>
        private bool CheckBlocks(Block[] b)
        {
            // A null array throws, and a null slot, a zero Length or a short End fails the check.
            return b.All(item => item != null && item.Length != 0 && item.End == item.Start + item.Length);
        }
        private void RemoveTempFile()
        {
            // Deletes only the block cache file; the downloaded file is left in place.
            if (File.Exists(tempPath)) File.Delete(tempPath);
        }
        #region IDispose

        /// <summary>
        /// EN: Object release
        /// 
        /// CN: 对象释放
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the semaphore is released; the HTTP client is static and shared by all instances.
        /// </summary>
        protected virtual void Dispose(bool dis)
        {
            if (!disposed)
            {
                if (dis)
                {
                    signal?.Dispose();
                }
                disposed = true;
            }
        }
        #endregion
        /// <summary>
        /// The length argument is the bytes of one read; total is the running byte count from
        /// DownloadSize, and percent ranges from 0 to 100.
        /// </summary>
        public delegate void DownloadUpdateEvent(int id, float length, float total, float percent);
        public delegate void DownloadErrorEvent(int id, string target, System.Exception e);
        public delegate void DownloadLogEvent(int id, string msg);
        public delegate void DownloadStateUpdateEvent(ServerDownloadFile file, State state);
    }
}
