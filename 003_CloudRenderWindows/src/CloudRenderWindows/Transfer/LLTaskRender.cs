/*
 * Routes render-file uploads to a storage backend chosen by store type and tracks uploads and
 * downloads in concurrent queues. The constructor starts the RenderUpload and RenderDownload
 * consumers and wires progress callbacks to FileUploadProgress. Upload enqueues a job and calls
 * SubmitTask, which uploads the file, dequeues one entry and submits the render task on success.
 * Cancellation is shared through RenderData: CancelTask records a task id, and each backend method
 * checks IsCanceled before it starts work.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Business;
using PelneZa.Business.Render;
using CloudRenderWindows.Enum;
using CloudRenderWindows.Upload.OssSdk.Ucloud;
using Newtonsoft.Json;
using CloudRenderWindows.Native;

namespace CloudRenderWindows.Transfer
{
    public partial class LLTaskRender
    {
        public CancellationTokenSource tokenSource;
        /// <summary>
        /// Static, so it is shared by every instance; AddDownload keeps at most one entry per
        /// TaskId.
        /// </summary>
        public static ConcurrentQueue<RenderDownloadInfo> downloadQueue = new ConcurrentQueue<RenderDownloadInfo>();
        public ConcurrentQueue<UploadRenderInfo> UploadQueue = new ConcurrentQueue<UploadRenderInfo>();
        public Action<long, long> UploadProgress;
        public Action<long, long> DownloadProgressCallBack;
        private static Action<long> _cancelAction;
        /// <summary>
        /// Static hook that each constructed instance overwrites with its own CancelTask, so the
        /// most recently constructed instance handles CloseStopTask.
        /// </summary>
        public static Action<long> CancelAction { get { return _cancelAction; } set { _cancelAction = value; } }
        string _curDiskPath;
        public static long CurrentUploadTaskId;
        TencentTransfer taskTransferTencent;
        public LLTaskRender()
        {
            LogInit.Init();
            tokenSource = new CancellationTokenSource();
            _curDiskPath = "";
            // Cancel hook is assigned before the consumers start.
            CancelAction = CancelTask;
            ConsumeUpload();
            ConsumeDownload();
            UploadProgress = new Action<long, long>(FileUploadProgress.RenderUpload);
            DownloadProgressCallBack = new Action<long, long>(FileUploadProgress.RenderDownload);
        }
        private void CancelTask(long taskId)
        {
            // Id zero is ignored, and the Contains check keeps ids unique: cancelling task 5 twice
            // stores 5 once.
            if (taskId != 0 && !RenderData.DeleteUpload3xLst.Contains(taskId))
            {
                RenderData.DeleteUpload3xLst.Add(taskId);
            }
        }
        private static bool IsCanceled(long taskId)
        {
            return RenderData.IsCancelUpload(taskId);
        }
        public static void CloseStopTask()
        {
            // Needs at least one instance to have been constructed, because CancelAction is
            // assigned only in the constructor.
            CancelAction(CurrentUploadTaskId);
        }
        public void ConsumeUpload()
        {
            Task.Run(() => RenderUpload());
        }
        public Task Upload(UploadRenderInfo uploadRenderDto)
        {
            return Task.Factory.StartNew(() =>
            {
                // The job is queued before SubmitTask runs, so the loop below keeps spinning until
                // every queued submission has dequeued its entry.
                UploadQueue.Enqueue(uploadRenderDto);
                SubmitTask(uploadRenderDto);
                while (true)
                {
                    if (UploadQueue.IsEmpty)
                    {
                        break;
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }
        public bool UploadTask(UploadRenderInfo uploadRenderDto)
        {
            // Only Cos and KS3 go to CosUpload; any other value, including null, goes to Ucloud.
            if (uploadRenderDto.StoreType == StoreType.Cos.ToString() || uploadRenderDto.StoreType == StoreType.KS3.ToString())
            {
                taskTransferTencent = null;
                return CosUpload(uploadRenderDto);
            }
            return UcloudUpload(uploadRenderDto);
        }
        public bool UcloudUpload(UploadRenderInfo uploadRenderDto)
        {
            try
            {
                // A cancelled task returns true, so SubmitTask treats it as a successful upload
                // and still submits it.
                if (IsCanceled(uploadRenderDto.TaskId))
                {
                    return true;
                }
                UcloudTransfer.MultiUploader multiUploader = new UcloudTransfer.MultiUploader(uploadRenderDto.LocalPath, uploadRenderDto.StorePath, uploadRenderDto.TaskId,uploadRenderDto.MeasureType,uploadRenderDto);
                multiUploader.uploadProgress = new Action<int>((progress) =>
                {
                    // The integer progress is widened and passed as the second value alongside the
                    // task id.
                    UploadProgress?.Invoke(uploadRenderDto.TaskId, progress);
                });
                List<string> urls;
                if (!multiUploader.MUpload(out urls, -1))
                {
                    GlobalInfo.Log.Error($"--");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                GlobalInfo.Log.Error($"cloud render ucloud upload error : {e}");
                return false;
            }
        }
        public bool CosUpload(UploadRenderInfo uploadRenderDto)
        {
            try
            {
                if (IsCanceled(uploadRenderDto.TaskId))
                {
                    return true;
                }
                long uploadedSize = 0;
                // A missing file throws here and is caught below, making the method return false.
                long fileSize = new FileInfo(uploadRenderDto.LocalPath).Length;
                taskTransferTencent = new TencentTransfer(uploadRenderDto.StoreType, uploadRenderDto.MeasureType);
                taskTransferTencent.SetProgress(new Action<int, long>((partNumber, partSize) =>
                {
                    // Part sizes are summed into a running total: parts of 5 MB then 3 MB report 5
                    // MB, then 8 MB.
                    uploadedSize += partSize;
                    uploadRenderDto.TotalSize = fileSize;
                    if (UploadProgress != null)
                    {
                        UploadProgress(uploadRenderDto.TaskId, uploadedSize);
                    }
                }));
                if (!taskTransferTencent.InitMultiUpload(uploadRenderDto.StorePath))
                {
                    return false;
                }
                Tuple<string, List<string>, bool> taskResult;
                taskResult = TaskCompletion.MultiUpload(taskTransferTencent, uploadRenderDto.LocalPath, null, uploadRenderDto.StorePath);
                // Cancellation is checked again after the transfer, so a task cancelled mid-upload
                // returns true and skips pooling.
                if (IsCanceled(uploadRenderDto.TaskId))
                {
                    return true;
                }
                // The third tuple item is the success flag; the part list in the second item is
                // handed to StoreAgent with the store path.
                if (taskResult.Item3)
                {
                    if (!StoreAgent.AddToPool(taskTransferTencent, taskResult.Item2, uploadRenderDto.StorePath))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception e) { return false; }
        }
        public bool AliyunUploadTask(UploadRenderInfo uploadRenderDto)
        {
            // Starts true so that a cancelled task reports success.
            bool result = true;
            try
            {
                if (IsCanceled(uploadRenderDto.TaskId))
                {
                    return result;
                }
                // The task id is set on the static AliyunTransfer before each multipart call.
                AliyunTransfer.taskId = uploadRenderDto.TaskId;
                result = PelneZa.Business.TaskCompletion.MultipartNoChunk(uploadRenderDto.LocalPath, uploadRenderDto.TaskId, _curDiskPath,AliyunTransfer.Storage.renderBucket,(x,es) => { }, null);
                AliyunTransfer.taskId = uploadRenderDto.TaskId;
                result = PelneZa.Business.TaskCompletion.MutlipartWithChunk(uploadRenderDto.LocalPath, _curDiskPath, uploadRenderDto.TaskId, AliyunTransfer.Storage.renderBucket, (x, es) => { }, null);
                if (result != true)
                {
                    return false;
                }
                GlobalInfo.Log.Error($"aliyun upload task : {uploadRenderDto.TaskId}");
            }
            catch (System.Exception e)
            {
                GlobalInfo.Log.Error(FormatLog.Exception("upload taskRender to Aliyun"), e);
                // On failure the upload id is kept in _curDiskPath, which later calls pass as
                // their disk path argument.
                _curDiskPath = AliyunTransfer.renderUploadId;
                result = false;
            }
            return result;
        }
        public Task SubmitTask(UploadRenderInfo uploadRenderDto)
        {
            return Task.Factory.StartNew(() =>
            {
                //上传文件
                bool result = UploadTask(uploadRenderDto);
                // Removes the head entry, which may belong to another job, whether or not the
                // upload succeeded; this keeps the queue count matched to finished submissions so
                // Upload can stop waiting.
                UploadQueue.TryDequeue(out var dto);
                //上传成功提交任务
                if (result)
                {
                    // Blocks this worker until the render task submission completes.
                    UploadRenderInfo(uploadRenderDto).GetAwaiter().GetResult();
                }
            }, TaskCreationOptions.LongRunning);
        }
        public void ConsumeDownload()
        {
            Task.Run(() => RenderDownload());
        }
        public static void AddDownload(RenderDownloadInfo render)
        {
            // Scans the whole queue, so a download whose TaskId is already queued is not added
            // again.
            if (downloadQueue.FirstOrDefault(x => x.TaskId == render.TaskId) == null)
            {
                downloadQueue.Enqueue(render);
            }
        }
        public Task Download(RenderDownloadInfo downloadInfo)
        {
            return Task.Factory.StartNew(() =>
            {
                // After this download finishes, the worker waits until the consumer has drained
                // the shared static queue.
                RenderDownload(downloadInfo).GetAwaiter().GetResult();
                while (true)
                {
                    if (downloadQueue.IsEmpty)
                    {
                        break;
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }
    }
}
