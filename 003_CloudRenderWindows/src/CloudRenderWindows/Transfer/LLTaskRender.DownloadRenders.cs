/*
 * Downloads every object listed under the "renders/<TaskId>" prefix into a local folder, one file
 * at a time. Keys and total size come from AliyunTransfer.GetContentKey, and each key is passed to
 * TencentTransfer.DownLoadFile after shared static fields on AliyunTransfer are set. An empty
 * listing or any exception marks the task DownloadFail in Render3xViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CloudRenderWindows.Enum;
using PelneZa;
using PelneZa.Business;
using PelneZa.Business.Render;
using COSXML.Model.Tag;
using PelneZa.Utils;
namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// 腾讯对象存储下载
    /// </summary>
    ///
    public partial class LLTaskRender
    {

        public static async System.Threading.Tasks.Task<bool> DownloadData(RenderDownloadInfo downInfo, string localFilePath, CancellationTokenSource tokenSource)
        {
            try
            {
                long totleSize = 0;
                List<string> contentKeys = PelneZa.Business.AliyunTransfer.GetContentKey("renders/" + downInfo.TaskId, ref totleSize);
                if (contentKeys.Count ==0)
                {
                    GlobalInfo.Log.Info("导演组下载无文件：" + downInfo.TaskId);
                    CloudRenderWindows.ViewModels.Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId, CloudRenderWindows.Enum.Render3xStatus.DownloadFail, 0);
                    return false;
                }
                // The total filled in through the ref argument is published before any download
                // starts.
                PelneZa.Business.AliyunTransfer.downloadTotleSize  = totleSize;
                foreach (string item2 in contentKeys)
                {
                    string text = item2;
                    if (!System.IO.Directory.Exists(localFilePath))
                    {
                        System.IO.Directory.CreateDirectory(localFilePath);
                    }
                    string fileName = System.IO.Path.Combine(localFilePath, text.Split('/').Last());
                    // The whole path, folder included, is searched. With folder "D:\out", key
                    // "renders/42/a.png" and TaskId 42, "D:\out\a.png" lacks "42", so the file
                    // becomes "D:\out\42_a.png".
                    if (fileName.IndexOf(downInfo.TaskId.ToString()) < 0)
                    {
                        fileName = System.IO.Path.Combine(localFilePath, string.Concat(downInfo.TaskId.ToString(), "_", text.Split('/').Last()));
                    }
                    // Any existing file at that path is removed before the download.
                    if (System.IO.File.Exists(fileName))
                    {
                        System.IO.File.Delete(fileName);
                    }
                    PelneZa.Business.AliyunTransfer.downloadTaskId = downInfo.TaskId;
                    // Downloads run in sequence, so a throw here skips the remaining keys.
                    await TencentTransfer.DownLoadFile(text, fileName, tokenSource);
                }
                return true;
            }
            catch (Exception ex)
            {
                GlobalInfo.Log.Info("导演组下载失败：" + ex?.Message);
                ViewModels.Render3xViewModel.Instance.DownloadUpdataTask(downInfo.TaskId, Render3xStatus.DownloadFail, 0.0);
                // The task is queued at most once per TaskId.
                if (RenderData.downloadFail3Infos.FirstOrDefault((RenderDownloadInfo s) => s.TaskId == downInfo.TaskId) == null)
                {
                    RenderData.downloadFail3Infos.Add(downInfo);
                }
            }
            return false;
        }
    }
}
