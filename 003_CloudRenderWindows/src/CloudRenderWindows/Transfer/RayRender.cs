/*
 * Runs two background loops that drain render queues: uploads come from RenderData.queue1 and
 * downloads from the static downloadQueue, each handled one item at a time. For either direction
 * the server is first asked for a transfer-server assignment, and a RayFilesTransmit built from it
 * moves the files. An upload is then submitted for rendering. A download has its result folder
 * flattened and is recorded in the local database and RenderSettingInfo. Progress reaches
 * Render1ViewModel through static callbacks on RayFilesTransmit, which the constructor points at
 * this instance, and RenderData.DeleteUpload1Lst lets a queued or running upload be skipped or
 * abandoned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CloudRenderWindows.DB;
using CloudRenderWindows.Enum;
using CloudRenderWindows.Model;
using CloudRenderWindows.ViewModels;
using RalriLia.Shared;
using PelneZa;
using PelneZa.Business.Render;
using PelneZa.Models;
using PelneZa.Models.DataBase;
using Newtonsoft.Json;
// ReSharper disable InconsistentNaming

namespace CloudRenderWindows.Transfer
{
    public class RayRender
    {
        /// <summary>
        /// Both consumer loops check this token only at the top of each pass, so cancelling it lets
        /// a running Upload or Download finish before the loop exits.
        /// </summary>
        public CancellationTokenSource tokenSource;


        /// <summary>
        /// Static, so every RayRender instance and AddDownload share one queue; an item stays at
        /// the head until its Download returns.
        /// </summary>
        public static ConcurrentQueue<RenderDownloadInfo> downloadQueue = new ConcurrentQueue<RenderDownloadInfo>();

        /// <summary>
        /// 当前上传任务id
        /// </summary>
        public static long CurrentUploadTaskId = 0;


        /// <summary>
        /// The loops start as soon as the object is built, and assigning the static callbacks
        /// replaces whatever an earlier instance had set.
        /// </summary>
        public RayRender()
        {
            tokenSource = new CancellationTokenSource();

            ConsumeUpload();
            ConsumeDownload();

            RayFilesTransmit.sendMsg = ReceiveTsMsg; //注意：要设置【static】的
            RayFilesTransmit.sendMsg2 = ReceiveDwMsg; //注意：要设置【static】的
        }


        /// <summary>
        /// Progress arrives as text and is parsed with double.Parse, so a non-numeric string throws
        /// here; no UploadRenderInfo is passed, only the taskId.
        /// </summary>
        public void ReceiveTsMsg(Render1Status status, long taskId, string speed, string progress)
        {
            Render1ViewModel.Instance.InsertOrUpdateTask(null, status, double.Parse(progress), speed, taskId);
        }

        public void ReceiveDwMsg(Render1Status status, long taskId, string speed, string progress)
        {
            Render1ViewModel.Instance.DownloadUpdataTask(taskId, status, double.Parse(progress), speed);
        }


        /// <summary>
        /// 消费任务
        /// </summary>
        public void ConsumeUpload()
        {
            // StartNew with an async lambda returns as soon as the lambda first awaits, so the
            // constructor does not wait for this loop.
            Task.Factory.StartNew(async () =>
            {
                while (!tokenSource.IsCancellationRequested)
                {
                    try
                    {
                        //队列里无任务可消耗时，延迟执行
                        if (RenderData.queue1.IsEmpty)
                        {
                            await Task.Delay(2000);
                            continue;
                        }

                        // The item is peeked, not taken, so it stays at the head while Upload
                        // runs; a task already listed in DeleteUpload1Lst is dequeued without
                        // being uploaded.
                        if (RenderData.queue1.TryPeek(out UploadRenderInfo info))
                        {
                            if (!RenderData.DeleteUpload1Lst.Contains(info.TaskId))
                            {
                                await Upload(info);
                            }

                            RenderData.queue1.TryDequeue(out _);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception skips the TryDequeue below, so the same item is retried
                        // after the 2-second pause.
                        GlobalInfo.Log.Error("" + ex?.Message, null);
                        await Task.Delay(2000);
                    }
                }

                // After cancellation, uploads still waiting in queue1 are discarded.
                while (RenderData.queue1.TryDequeue(out _)) { }
            });
        }
        


        /// <summary>
        /// 上传任务
        /// </summary>
        /// <param name="uploadInfo"></param>
        /// <returns></returns>
        public async Task Upload(UploadRenderInfo uploadInfo)
        {
            // Set at the start of every upload and not cleared when it ends.
            CurrentUploadTaskId = uploadInfo.TaskId;

            //1、获取中转服务器
            var tpBid = new { token = GlobalInfo.UserToken, render_id = uploadInfo.TaskId };
            var bidTask = await GlobalInfo.Web.PostAsync<WebResult<TransferBid>>(
                RenderUrl.GetBidUrl, tpBid, false);
            // A missing or failed bid reply marks the task CreateFail; the caller still dequeues
            // it.
            if (bidTask == null || !bidTask.IsOk)
            {
                GlobalInfo.Log.Error("", null);
                Render1ViewModel.Instance.InsertOrUpdateTask(uploadInfo, Render1Status.CreateFail, 0, "", 0, 0);
                return;
            }

            var rayBid = bidTask.data;
            //2、上传任务
            var rayTransfer = new RayFilesTransmit(uploadInfo.TaskId, rayBid.domain, rayBid.input_bid,
                rayBid.output_bid, rayBid.config_bid,rayBid.inUserId);


            // Preparation must succeed before GetUploadFile is read.
            var transferResult = rayTransfer.UploadPre();
            if (!transferResult)
            {
                GlobalInfo.Log.Error("", null);
                Render1ViewModel.Instance.InsertOrUpdateTask(uploadInfo, Render1Status.CreateFail, 0, "", 0, 0);
                return;
            }

            var uploadFile = rayTransfer.GetUploadFile();
            // Each entry split from the upload-file list is sent with UploadAnalysisFile, with a
            // 1-second blocking pause between entries; a deletion is checked before every entry,
            // so a removed task stops without any status change.
            foreach (var item in uploadFile.Split(new[] { "" }, StringSplitOptions.None))
            {
                if (RenderData.DeleteUpload1Lst.Contains(uploadInfo.TaskId))
                {
                    return;
                }

                Console.WriteLine(item);
                var ret = rayTransfer.UploadAnalysisFile(item);
                // A non-zero result counts as failure, reported as CreateFail unless the task was
                // deleted meanwhile.
                if (ret != 0)
                {
                    if (!RenderData.DeleteUpload1Lst.Contains(uploadInfo.TaskId))
                    {
                        Render1ViewModel.Instance.InsertOrUpdateTask(uploadInfo, Render1Status.CreateFail, 0, "", 0, 0);
                    }
                    return;
                }

                Thread.Sleep(1000);
            }

            // The final transfer uses the same file list again, with the same failure rule as the
            // per-entry uploads.
            if (rayTransfer.Upload(rayTransfer.GetUploadFile() + "") != 0)
            {
                if (!RenderData.DeleteUpload1Lst.Contains(uploadInfo.TaskId))
                {
                    Render1ViewModel.Instance.InsertOrUpdateTask(uploadInfo, Render1Status.CreateFail, 0, "", 0, 0);
                }
                return;
            }

            //上传后开始渲染
            var t = new { token = GlobalInfo.UserToken, render_id = uploadInfo.TaskId, desc = "" };
            var tsk = await GlobalInfo.Web.PostAsync<WebResult<WaitNumDto>>(RenderUrl.SubmitTaskUrl, t, false);

            // On success the task becomes PlanRender with the server's waiting_line_num as its
            // queue position; on failure it is only logged and its status is left unchanged.
            if (tsk != null && tsk.IsOk)
            {
                Render1ViewModel.Instance.InsertOrUpdateTask(uploadInfo, Render1Status.PlanRender, 0,
                    "", 0, tsk.data.waiting_line_num);
            }
            else
            {
                GlobalInfo.Log.Error(string.Format("", uploadInfo.TaskId), null);
            }
        }




        /// <summary>
        /// 添加下载任务
        /// </summary>
        /// <param name="render"></param>
        public static void AddDownload(RenderDownloadInfo render)
        {
            // Keeps one queued entry per TaskId; the task being downloaded is still at the head,
            // so re-adding it during its download is also ignored.
            if (downloadQueue.FirstOrDefault(o => o.TaskId == render.TaskId) == null)
            {
                downloadQueue.Enqueue(render);
            }
        }


        /// <summary>
        /// 消费下载
        /// </summary>
        public void ConsumeDownload()
        {
            Task.Factory.StartNew(async () =>
            {
                while (!tokenSource.IsCancellationRequested)
                {
                    if (downloadQueue.IsEmpty)
                    {
                        await Task.Delay(2000);
                        continue;
                    }

                    // Dequeued only after Download returns, keeping the entry visible to
                    // AddDownload's duplicate check.
                    if (downloadQueue.TryPeek(out RenderDownloadInfo info))
                    {
                        await Download(info);
                        downloadQueue.TryDequeue(out _);
                    }
                }
            });
        }


        /// <summary>
        /// 下载结果文件
        /// </summary>
        /// <param name="downloadInfo"></param>
        /// <returns></returns>
        public async Task Download(RenderDownloadInfo downloadInfo)
        {
            // The save directory comes from RenderSettingInfo and is created if absent.
            var p = RenderSettingInfo.GetSavePath(downloadInfo);
            if (!Directory.Exists(p))
            {
                Directory.CreateDirectory(p);
            }

            var f = new { token = GlobalInfo.UserToken, render_id = downloadInfo.TaskId };
            var getBidTask = await GlobalInfo.Web.PostAsync<WebResult<TransferBid>>(RenderUrl.GetBidUrl, f, false);
            // A missing or not-ok transfer-server reply is treated as a failed download.
            if (getBidTask == null || !getBidTask.IsOk)
            {
                GlobalInfo.Log.Error("", null);
                Render1ViewModel.Instance.DownloadUpdataTask(downloadInfo.TaskId, Render1Status.DownloadFail, 0, "");
                if (RenderData.downloadFail1Infos.FirstOrDefault(o => o.TaskId == downloadInfo.TaskId) == null)
                {
                    RenderData.downloadFail1Infos.Add(downloadInfo);
                }
                return;
            }
            var rayBid = getBidTask.data;
            var downloadTask = new RayFilesTransmit(downloadInfo.TaskId, rayBid.domain, rayBid.input_bid,
                rayBid.output_bid, rayBid.config_bid, rayBid.inUserId).Download(downloadInfo.SceneName, p);
            // A non-zero result from Download is a failure; the task is marked DownloadFail and
            // added to downloadFail1Infos once per TaskId.
            if (downloadTask != 0)
            {
                Render1ViewModel.Instance.DownloadUpdataTask(downloadInfo.TaskId, Render1Status.DownloadFail, 0, "");
                if (RenderData.downloadFail1Infos.FirstOrDefault(o => o.TaskId == downloadInfo.TaskId) == null)
                {
                    RenderData.downloadFail1Infos.Add(downloadInfo);
                }
                return;
            }

            try
            {
                // If the results landed in a subfolder named after the scene, every file at any
                // depth is moved up into the save path, an existing target is replaced, and the
                // subfolder is then deleted.
                var resultDir = Path.Combine(p, downloadInfo.SceneName);
                if (Directory.Exists(resultDir))
                {
                    var files = new DirectoryInfo(resultDir).GetFiles("*", SearchOption.AllDirectories);
                    foreach (var file in files)
                    {
                        // Takes the text after the last backslash, e.g. C:\out\Scene\a\img.png
                        // gives img.png, so same-named files from different subfolders map to one
                        // target and the later one replaces the earlier.
                        string lastName = file.FullName.Substring(file.FullName.LastIndexOf('\\') + 1);
                        string target = Path.Combine(p, downloadInfo.SceneName + "" + lastName);
                        if (File.Exists(target))
                        {
                            File.Delete(target);
                        }
                        File.Move(file.FullName, target);
                    }

                    Directory.Delete(resultDir, true);
                }
            }
            catch (Exception)
            {
            }

            // A successful download removes any earlier failure record for the task.
            var failInfo = RenderData.downloadFail1Infos.FirstOrDefault(o => o.TaskId == downloadInfo.TaskId);
            if (failInfo != null)
            {
                RenderData.downloadFail1Infos.Remove(failInfo);
            }

            LLRender render = new LLRender();
            render.TaskId = downloadInfo.TaskId;
            render.TaskSavePath = p;
            // Saved both to the local database and to RenderSettingInfo, with the save path in
            // TaskSavePath.
            await RenderSqlLiteDB.AddRenderTask(render);
            RenderSettingInfo.AddRenders(render);
            // Reports the download to the server; the reply is not checked.
            var g = new { render_id = downloadInfo.TaskId, token = GlobalInfo.UserToken };
            await GlobalInfo.Web.PostAsync<WebResult>(RenderUrl.AddDownTimes, g, false);
            // The Downloaded status is set only after the local records and the server report are
            // done.
            Render1ViewModel.Instance.DownloadUpdataTask(downloadInfo.TaskId, Render1Status.Downloaded, 0, "");
        }

    }
}
