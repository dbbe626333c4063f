/*
 * Queues downloads by id and runs them one at a time on a single background thread, handing each
 * to a BlockDownload and turning its callbacks into the static events declared here. Download
 * enqueues an item and calls Start, which starts the thread only while it is still unstarted.
 * ProcessWork takes items until the queue is empty, then calls Stop, which drops the thread so the
 * next Download creates a new one. For each item, a ReportProgress task raises OnDownloadUpdated
 * about once a second from fields that the progress callback fills. The flags _pause, _cloase and
 * _stopTimer are shared between these threads and decide when the next item may start, when
 * callbacks are ignored and when reporting ends.
 */
using DownloadManagement.BlockHelper;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DownloadManagement
{
    public class DownloadOperation
    {

        /// <summary>
        /// 下载状态更新事件
        /// </summary>
        public static event DownloadStateUpdated OnDownloadStateUpdated;

        /// <summary>
        /// 下载进度更新事件
        /// </summary>
        public static event DownloadUpdated OnDownloadUpdated;

        /// <summary>
        /// 下载完成事件
        /// </summary>
        public static event DownloadComplete OnDownloadComplete;

        /// <summary>
        /// 下载异常事件
        /// </summary>
        public static event DownloadError OnDownloadError;

        /// <summary>
        /// 下载日志事件
        /// </summary>
        public static event DownloadLog OnDownloadLog;

        /// <summary>
        /// 下载完成文件校验
        /// </summary>
        public static event DoVerify OnDoVerify;


        /// <summary>
        /// 下载完成后压缩文件解压
        /// </summary>
        public static event DoDecompress OnDoDecompress;

        // The instance events are the static events above under the names DownloadProxy uses.
        public event DownloadStateUpdated downloadStateUpdated { add { OnDownloadStateUpdated += value; } remove { OnDownloadStateUpdated -= value; } }
        /// <summary>
        /// There is no instance wrapper for OnDownloadUpdated, so progress handlers must subscribe
        /// to the static event directly.
        /// </summary>
        public event DownloadComplete downloadComplete { add { OnDownloadComplete += value; } remove { OnDownloadComplete -= value; } }
        public event DownloadError downloadError { add { OnDownloadError += value; } remove { OnDownloadError -= value; } }
        public event DownloadLog downloadLog { add { OnDownloadLog += value; } remove { OnDownloadLog -= value; } }
        public event DoVerify doVerify { add { OnDoVerify += value; } remove { OnDoVerify -= value; } }
        public event DoDecompress doDecompress { add { OnDoDecompress += value; } remove { OnDoDecompress -= value; } }

        private bool _stop;
        /// <summary>
        /// _stopTimer keeps ReportProgress looping: it is set true when an item starts and false
        /// when that item ends or fails, or when Stop runs.
        /// </summary>
        private volatile bool _stopTimer = false;
        /// <summary>
        /// Each progress callback sets _pause, and Complete or an error clears it; while it is
        /// true, ProcessWork spins before dequeuing, so the next item waits for the current one.
        /// </summary>
        private volatile bool _pause;
        /// <summary>
        /// Set when the current item errors, making later state and progress callbacks for that
        /// item return early; ProcessWork clears it when the next item starts.
        /// </summary>
        private volatile bool _cloase;

        private object _locker;
        private CancellationTokenSource _source;
        /// <summary>
        /// Sums the sizes reported since the last ReportProgress tick and is zeroed after each
        /// tick.
        /// </summary>
        private volatile float _diffTotalFileSize;
        private volatile float _downloadRate;
        private volatile string _showDownloadSize;
        private volatile float _percent;
        /// <summary>
        /// The item whose progress ReportProgress reports, and -1 until the first item starts.
        /// </summary>
        private volatile int _id;
        private bool _isCompress;
        private Thread _worker;
        private ConcurrentQueue<DownloadItem> _queue;
        public DownloadOperation()
        {
            _locker = new object();
            _source = new CancellationTokenSource();
            _showDownloadSize = string.Empty;
            _id = -1;
            // The thread is created unstarted; Start runs it, and after Stop clears it, Start
            // builds a replacement.
            _worker = new Thread(ProcessWork) { IsBackground = true };
            _queue = new ConcurrentQueue<DownloadItem>();
        }


        /// <summary>
        /// 添加下载任务
        /// </summary>
        public void Download(int id, string url, string path, int typeId, string alias_id)
        {
            //是否已经在下载列表存在
            if (_queue.Any(i => i.Id == id))
                return;
            // The check above only sees waiting items; the one in progress has already been
            // dequeued, so the same id can be queued again. Listeners get Wait before the item is
            // enqueued.
            if (OnDownloadStateUpdated != null)
                OnDownloadStateUpdated(id, State.Wait);
            _queue.Enqueue(new DownloadItem
            {
                Id = id,
                Url = url,
                Path = path,
                State = State.Wait,
                TypeId = typeId,
                Alis_Id = alias_id
            });
            Start();
        }

        /// <summary>
        /// 资源初始化下载: queues url into savePath\fileName
        /// </summary>
        public void InitializingResourceDownloads(int kuId, string url, string savePath, string fileName)
        {
            Download(kuId, url, Path.Combine(savePath, fileName), 0, null);
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        public void Start()
        {
            if (_worker == null)
            {
                _worker = new Thread(ProcessWork) { IsBackground = true };
            }
            // Only a thread in exactly the Unstarted|Background state is started, so repeated
            // Download calls leave a running worker alone.
            if (_worker.ThreadState == (ThreadState.Unstarted | ThreadState.Background))
            {
                _worker.Start();
            }
        }

        private void ProcessWork()
        {
            while (true)
            {
                // Busy-waits while the current item is marked in progress.
                do
                {

                } while (_pause);
                // An empty queue ends the worker through Stop, and a later Download then starts a
                // fresh thread because _worker is null.
                if (_queue.Count <= 0)
                {
                    Stop();
                    return;
                }
                if (_queue.TryDequeue(out var item))
                {
                    try
                    {
                        // Each item gets a fresh token source and reset progress fields, and
                        // clearing _cloase lets callbacks from this item through again after an
                        // earlier item failed.
                        _source = new CancellationTokenSource();
                        _stopTimer = true;
                        _cloase = false;
                        _id = item.Id;
                        _percent = 0;
                        _showDownloadSize = string.Empty;
                        _downloadRate = 0;
                        // The token only keeps the task from starting if it is cancelled first;
                        // the loop itself ends when _stopTimer goes false.
                        Task.Run(ReportProgress, _source.Token);
                        var download = new BlockDownload();
                        download.OnDownloadUpdateEvent += Download_OnDownloadUpdateEvent;
                        download.OnDownloadStateUpdateEvent += Download_OnDownloadStateUpdateEvent;
                        download.OnDownloadErrorEvent += Download_OnDownloadErrorEvent;
                        download.OnDownloadLogEvent += Download_OnDownloadLogEvent;
                        // A malformed url makes new Uri throw, which lands in the catch below and
                        // is reported with an empty target and message.
                        var file = new ServerDownloadFile
                        {
                            Id = item.Id,
                            Url = new Uri(item.Url),
                            OriginUrl = new Uri(item.Url),
                            SavePath = item.Path,
                            Suffix = Path.GetExtension(item.Path),
                            TypeId = item.TypeId,
                            AliasId = item.Alis_Id
                        };
                        // .Result blocks this thread until the block download finishes, so items
                        // never overlap.
                        var result = download.InitializationDownload(file, true).Result;
                        if (result.Result)
                        {
                            if (result.Continue)
                            {
                                DeleteFile(download.TempPath);
                            }
                        }
                        // Clearing _stopTimer ends the reporting loop at its next check, which can
                        // be up to one sleep later.
                        _stopTimer = false;
                        _source.Cancel();
                    }
                    catch (Exception error)
                    {
                        if (OnDownloadError != null)
                            OnDownloadError(item.Id, string.Empty, error, string.Empty);
                        _stopTimer = false;
                        _source.Cancel();
                    }
                }
            }
        }

        private void DeleteFile(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>
        /// Reports the failure, marks the item closed, and clears _pause and _stopTimer so the
        /// worker can move on and reporting stops.
        /// </summary>
        private void Download_OnDownloadErrorEvent(int id, string target, Exception e)
        {
            _cloase = true;
            if (OnDownloadError != null)
                OnDownloadError(id, target, e, "");
            if (OnDownloadStateUpdated != null)
                OnDownloadStateUpdated(id, State.Error);
            _pause = false;
            _stopTimer = false;
            _source.Cancel();
            if (e.HResult == -2147467259)
                _stop = true;
        }

        private void Download_OnDownloadStateUpdateEvent(ServerDownloadFile b, State state)
        {
            var id = b.Id;
            var savePath = b.SavePath;
            if (_cloase)
                return;
            // Verify, Complete and Decompress go to their own events and never reach
            // OnDownloadStateUpdated; all other states are forwarded.
            if (state == State.Verify)
            {
                //是否下载文件校验
                if (OnDoVerify != null)
                    OnDoVerify(id, savePath);
                // After the verify handlers run, a file that CheckCompressed rejects goes through
                // the error path, which also sets _cloase, with the DownloadDecompressError name
                // as both target and message, and is then deleted.
                _isCompress = Verification.CheckCompressed(savePath);
                if (!_isCompress)
                {
                    Download_OnDownloadErrorEvent(id, FileStatus.DownloadDecompressError.ToString(), new Exception(FileStatus.DownloadDecompressError.ToString()));
                    File.Delete(savePath);
                }
            }
            else if (state == State.Complete)
            {
                // Clearing _pause releases ProcessWork to take the next item.
                _pause = false;
                // SavePath on the callback's file object is replaced by its folder before
                // OnDownloadComplete; for example, C:\d\a.zip becomes C:\d.
                savePath = Path.GetDirectoryName(Path.GetFullPath(savePath));
                b.SavePath = savePath;
                if (OnDownloadComplete != null)
                    OnDownloadComplete(b);
            }
            else if (state == State.Decompress)
            {
                //是否启动解压
                if (OnDoDecompress != null)
                    OnDoDecompress(id, savePath);
            }
            else
            {
                if (OnDownloadStateUpdated != null)
                    OnDownloadStateUpdated(id, state);
            }
        }

        private void Download_OnDownloadUpdateEvent(int id, float downloadSize, float totalFileSize, float percent)
        {
            if (_cloase)
                return;
            // Any progress marks the item busy, which holds ProcessWork at its spin loop until
            // Complete or an error.
            _pause = true;
            _diffTotalFileSize += downloadSize;
            _percent = percent;
            // Size text is in KB up to 1024 KB and in MB above that: 524288 gives 512.0KB, 1048576
            // gives 1024.0KB and 3145728 gives 3.0MB.
            var size = totalFileSize / 1024f;
            if (size <= 1024f)
            {
                _showDownloadSize = $"{size.ToString("f1")}KB";
                return;
            }
            var sizeInMb = size / 1024f;
            _showDownloadSize = $"{sizeInMb.ToString("f1")}MB";
        }

        private void Download_OnDownloadLogEvent(int id, string msg)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave it null.
            var handle = OnDownloadLog;
            if (handle != null)
                handle(id, msg);
        }

        /// <summary>
        /// 停止下载
        /// </summary>
        public void Stop()
        {
            // Stop clears the timer flag and drops the thread reference before aborting it, so a
            // later Start creates a new worker.
            _stopTimer = false;
            if (_worker != null)
            {
                var worker = _worker;
                _worker = null;
                worker.Abort();
            }
        }

        private void ReportProgress()
        {
            while (_stopTimer)
            {
                try
                {
                    lock (_locker)
                    {
                        // The total gathered over roughly one second of sleep is divided by 1024
                        // twice; for example, 2097152 reported since the last tick gives a rate of
                        // 2.0.
                        _downloadRate = _diffTotalFileSize / 1024f / 1024f;
                        var handler = OnDownloadUpdated;
                        if (handler != null)
                            handler(_id, _percent, _showDownloadSize, _downloadRate);
                        _diffTotalFileSize = 0f;
                        // The sleep happens inside the lock, and _locker is used only here.
                        Thread.Sleep(1000);
                    }
                }
                catch (System.AggregateException err)
                {
                    // Handle rethrows if any inner exception is not an OperationCanceledException;
                    // otherwise the loop ends.
                    err.Handle((e) => e is OperationCanceledException);
                    _stopTimer = false;
                    return;
                }
            }
        }

        public delegate void DoDecompress(int id, string path);
        public delegate void DoVerify(int id, string path);
        public delegate void DownloadComplete(ServerDownloadFile file);
        public delegate void DownloadError(int id, string target, Exception e, string httpmsg);
        public delegate void DownloadLog(int id, string msg);
        public delegate void DownloadStateUpdated(int id, State state);
        /// <summary>
        /// rate is the per-tick value from ReportProgress, and downladSize is the formatted text of
        /// the total file size.
        /// </summary>
        public delegate void DownloadUpdated(int id, float percent, string downladSize, float rate);
    }
}
