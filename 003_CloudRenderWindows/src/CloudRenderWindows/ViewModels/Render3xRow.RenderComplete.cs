/*
 * Handles a finished render task: if the task's end time lies within the allowed age measured
 * against server time, marks the row as downloading and queues a download built from the task's
 * storage and path fields.
 */
using CloudRenderWindows.Enum;
using CloudRenderWindows.Model;
using CloudRenderWindows.Transfer;
using RalriLia.Shared;
using RalriLia.Shared.Model;
using PelneZa;
using PelneZa.Utils;
using PelneZa.Business;
using PelneZa.Business.Render;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Net.Http;
using System.Windows;

namespace CloudRenderWindows.ViewModels
{
    /// <summary>
    /// 3.x 任务行ViewModel
    /// </summary>
    public partial class Render3xRow : NotifyBase
    {
        /// <summary>
        /// Being async void, callers cannot await it and get no signal when the download has been
        /// queued.
        /// </summary>
        private async void RenderComplete()
        {
            GlobalInfo.Log.Info("渲染完成=====================");

            // Without an end time there is nothing to measure age from, so no download is queued.
            if (TaskInfo.EndTime == null)
            {
                return;
            }

            DateTime serverTime = TimeHelper.FromUnixTime(await GlobalInfo.Web.GetServerTimeAsync());

            // Days truncates, so an age of 15 days 23 hours still passes; only 16 or more whole
            // days stops the download.
            if ((serverTime - TaskInfo.EndTime.Value.ToLocalTime()).Days > 15)
            {
                GlobalInfo.Log.Info(string.Format("{0} {1}", serverTime, TaskInfo.EndTime.Value.ToLocalTime()));

                GlobalInfo.Tip.ShowCenterTip("");

                return;
            }

            // The status changes before queuing, so the row reads as downloading even before the
            // queue takes the job.
            TaskInfo.Status = (int)Render3xStatus.Downloading;

            PelneZa.Business.Render.RenderDownloadInfo renderDownloadInfo = new PelneZa.Business.Render.RenderDownloadInfo();
            renderDownloadInfo.TaskId = TaskInfo.TaskId;
            renderDownloadInfo.OssBucket = TaskInfo.OssBucket;
            renderDownloadInfo.Domain = TaskInfo.OssDomain;
            renderDownloadInfo.SceneName = TaskInfo.SceneName;
            // A null thumbnail URL becomes an empty string.
            renderDownloadInfo.SmallImgUrl = TaskInfo.SmallPic?? "";
            renderDownloadInfo.ServerFilePath = TaskInfo.ServerOutPutFilePath;
            renderDownloadInfo.DownloadPath = TaskInfo.ClientOutPutFilePath;
            renderDownloadInfo.aliStatus = TaskInfo.AliUcOssState;
            LLTaskRender.AddDownload(renderDownloadInfo);

        }
    }
}
