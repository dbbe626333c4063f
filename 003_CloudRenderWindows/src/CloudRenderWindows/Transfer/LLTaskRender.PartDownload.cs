/*
 * Handles the callback for each downloaded part of a render task's result. A failed part either
 * marks the task as failed, once its retry count is exactly 10, or calls the OSS mark API and, on
 * success, moves the task back to the transfer status. Successful parts are counted, and only the
 * last one stores the task locally, sets it to Downloaded and reports the download count to the
 * server. UploadTaskMatch supplies a task-id predicate for upload records.
 */
using CloudRenderWindows.Helper;
using PelneZa.Business.Render;
using PelneZa.Models.DataBase;
using System;
using System.Linq;
using System.Threading;
using RalriLia.Shared.Model;
using RalriLia.Shared.Render;
using CloudRenderWindows.ViewModels;
using CloudRenderWindows.DB;
using CloudRenderWindows.Model;
using CloudRenderWindows.Enum;

namespace CloudRenderWindows.Transfer
{
    public partial class LLTaskRender
    {
        private sealed partial class RenderPartDownload
        {
            /// <summary>
            /// Runs once per part; the part size is added to DownloadedSize whether or not the part
            /// finished.
            /// </summary>
            internal async void OnPartDownloaded(long size, bool isFinish)
            {
                DownloadedSize += size;
                if (!isFinish)
                {
                    if (DownloadInfo.ex_retryCount == 10)
                    {
                        Render3xViewModel.Instance.DownloadUpdataTask(DownloadInfo.ex_taskId, Render3xStatus.DownloadFail, 0);
                        // The IsFailInfo check keeps the failure list free of duplicate entries
                        // for this task.
                        if (RenderData.downloadFail3Infos.FirstOrDefault(IsFailInfo) == null)
                            RenderData.downloadFail3Infos.Add(DownloadInfo);
                        Logger.Debug(string.Format("{0} DownloadFail", DownloadInfo.ex_taskId));
                        return;
                    }
                    // Uses the first line in LineInfo that IsOssMarkLine accepts.
                    BucketPortInfo model = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(IsOssMarkLine);
                    Logger.Debug(string.Format("{0} OssMark {1}", DownloadInfo.ex_taskId, model.ex_Url + Render3xUrl.OssMarkUrl));
                    bool result = await Api.OssMark(DownloadInfo.ex_taskId, "download", model.ex_Url + Render3xUrl.OssMarkUrl);
                    if (result)
                        Render3xViewModel.Instance.DownloadUpdataTask(DownloadInfo.ex_taskId, Render3xStatus.RenderFinishTransitData, 0);
                    return;
                }

                // With 3 parts, the first two calls raise FinishCount to 1 and 2 and return. The
                // third reaches 3 and continues. Any later call returns here, so completion work
                // runs once.
                if (FinishCount == Parts.Item1.Count)
                    return;
                FinishCount++;
                if (FinishCount != Parts.Item1.Count)
                    return;

                // Clears a failure record left by an earlier attempt now that every part has
                // arrived.
                RenderDownloadInfo failInfo = RenderData.downloadFail3Infos.FirstOrDefault(IsFinishedFailInfo);
                if (failInfo != null)
                    RenderData.downloadFail3Infos.Remove(failInfo);

                LLRender render = new LLRender();
                render.ef_TaskId = DownloadInfo.ex_taskId;
                render.ef_TaskRecordFileName = FileName;
                // The task is stored in SQLite and RenderSettingInfo before its status becomes
                // Downloaded.
                await RenderSqlLiteDB.AddRenderTask(render);
                RenderSettingInfo.AddRenders(render);

                Render3xViewModel.Instance.DownloadUpdataTask(DownloadInfo.ex_taskId, Render3xStatus.Downloaded, 0);
                BucketPortInfo dp = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(IsTaskCountLine);
                string http = dp.ex_Url + Render3xUrl.DownloadTaskCountUrl;
                await ApiHelper.ApiClient.RenderAsyncEx<Render3xResultDto>(http, new { userid = Global.UserInfo.Id, taskid = DownloadInfo.ex_taskId }, CancellationToken.None);
            }
        }

        private sealed class UploadTaskMatch
        {
            public long TaskId;

            /// <summary>
            /// Predicate that matches upload records by task id.
            /// </summary>
            internal bool IsMatch(UploadRenderInfo o)
            {
                return o.ex_taskId == TaskId;
            }
        }
    }
}
