/*
 * Two polling loops work through queues one item at a time: one downloads render files from
 * downloadQueue, the other uploads items from RenderData.queue3x. Each loop peeks at the head,
 * awaits the work, and only then dequeues, so an item stays at the head while it is in progress.
 * When a queue is empty the loop waits 2 seconds and checks again. Both loops exit when
 * tokenSource is cancelled, and the upload loop first empties its queue and lists.
 */
using CloudRenderWindows.Enum;
using CloudRenderWindows.ViewModels;
using CloudRenderWindows.Views;
using PelneZa;
using PelneZa.Business.Render;
using PelneZa.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;

namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// 任务
    /// </summary>
    public partial class LLTaskRender
    {
        /// <summary>
        /// 下载
        /// </summary>
        /// <returns></returns>
        private async Task RenderDownload()
        {
            // The loop ends only through the cancellation check, which runs between items and not
            // during an awaited download.
            while (true)
            {
                //暂停
                if (tokenSource.IsCancellationRequested)
                {
                    break;
                }
                //有还没下载的，下载
                else if (!downloadQueue.IsEmpty)
                {

                    // Peek rather than dequeue, so the item stays queued until its download
                    // finishes or fails.
                    if (downloadQueue.TryPeek(out RenderDownloadInfo info))
                    {
                        try
                        {
                            GlobalInfo.Log.Info("开始下载3x渲染文件 " + info.DownloadPath);
                            await CreateDownTask(info);
                            downloadQueue.TryDequeue(out _);//下载完成三下队列
                        }
                        catch (Exception ex)
                        {
                            // A failed item is marked DownloadFail with 0 and still dequeued, so
                            // it is not retried and does not block later items.
                            GlobalInfo.Log.Error("3x渲染文件下载出错", ex);
                            //报错把当前任务标记为下载失败
                            Render3xViewModel.Instance.DownloadUpdataTask(info.TaskId, Render3xStatus.DownloadFail, 0);
                            downloadQueue.TryDequeue(out _);//下载失败三下队列
                        }
                    }

                }
                else
                {
                    await Task.Delay(2000);
                }

            }
        }

        /// <summary>
        /// 任务
        /// </summary>
        /// <returns></returns>
        private async Task RenderUpload()
        {
            while (true)
            {
                //停止上传任务时清空上传队列
                if (tokenSource.IsCancellationRequested)
                {
                    // On stop, pending uploads and the upload and rar lists are dropped, so
                    // nothing stays queued.
                    while (RenderData.queue3x.TryDequeue(out _)) { }
                    RenderData.UploadRender3xLst.Clear();
                    RenderData.RarTaskLst.Clear();
                    break;
                }

                try
                {
                    if (RenderData.queue3x.IsEmpty)
                    {
                        await Task.Delay(2000);
                        continue;
                    }

                    if (RenderData.queue3x.TryPeek(out UploadRenderInfo info))
                    {

                        //判断当前info是否被删除的，被删除就出队
                        if (RenderData.DeleteUpload3xLst.Contains(info.TaskId))
                        {
                            // Tasks listed as deleted are removed without being uploaded.
                            RenderData.queue3x.TryDequeue(out _);//将这一个完成的，删除队列
                            continue;
                        }

                        //上传
                        await Upload(info);

                        //上传完成，重置当前上传任务Id
                        CurrentUploadTaskId = 0;
                        // If Upload throws, this dequeue is skipped, so the catch below leaves the
                        // item at the head and retries it on the next pass.
                        RenderData.queue3x.TryDequeue(out _);//将这一个完成的，删除队列
                    }
                }
                catch (Exception ex)
                {
                    GlobalInfo.Log.Error("3x渲染文件上传检查出错", ex);
                    // The delay keeps a failing item from being retried in a tight loop.
                    await Task.Delay(2000);
                }

            }
        }
    }
}
