/*
 * Submits a render task's settings to the web service and downloads a finished task's result
 * files. UploadRenderInfo serializes the upload info and posts it with the user and node ids. It
 * then records the task as planned or failed in the shared Render3xViewModel. Run creates the save
 * folder and gets the result URL from GetFilesPath. It then downloads each URL in turn through
 * Engine, ending at the first failed download.
 */
using System.Collections.Generic;
using PelneZa;
using Caliburn.Micro;
using RalriLia.Shared.Model;
using RalriLia.Shared.Render;
using CloudRenderWindows.Enum;
using CloudRenderWindows.Model;
using CloudRenderWindows.OctaneEngine;
using CloudRenderWindows.ViewModels;
using RalriLia.Shared;
using PelneZa.Business.Render;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace CloudRenderWindows.Transfer
{
    public partial class LLTaskRender
    {
        async Task UploadRenderInfo(UploadRenderInfo uploadRenderDto)
        {
            // A task whose upload was already cancelled is not submitted.
            if (RenderData.IsCancelUpload(uploadRenderDto.TaskId))
            {
                return;
            }
            string json = RenderSettingInfo.LLUploadGetJson(uploadRenderDto);
            // Cold renders send an empty node id; other renders send the configured node id.
            string nodeId = uploadRenderDto.ColdRender ? "" : AppSetting.Instance.NodeId.ToString();
            // Picks the first server line whose port matches the requested one.
            BucketPortInfo line = Render3xViewModel.Instance.LineInfo.Values
                .FirstOrDefault(X => X.Port == uploadRenderDto.SpecifiedPort);
            var data = new { userId = GlobalInfo.UserInfo.UserId, nodeId = nodeId, json = json };
            Render3xResultDto result = await GlobalInfo.Web
                    .RenderAsyncEx<Render3xResultDto>(Render3xUrl.SubmitTaskUrl, data, CancellationToken.None);
            // A successful submit records the task as PlanRender with zero progress and zero size.
            if (result != null && result.ApiResult)
            {
                Render3xViewModel.Instance.InsertOrUpdateTask(uploadRenderDto, Render3xStatus.PlanRender, 0d, 0L);
            }
            else if (!RenderData.IsCancelUpload(uploadRenderDto.TaskId))
            {
                GlobalInfo.Tip.ShowCenterTip("RenderFailPrompt");
                Render3xViewModel.Instance.InsertOrUpdateTask(uploadRenderDto, Render3xStatus.UploadFail, 0d, 0L);
            }
        }
        public async Task Run(RenderDownloadInfo downloadInfo)
        {
            string savePath = RenderSettingInfo.GetSavePath(downloadInfo);
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            var filesPath = GetFilesPath(downloadInfo);
            // Without both a domain and a server path there is no URL and nothing is downloaded.
            if (filesPath.Item1.Count <= 0)
            {
                return;
            }
            long downloadedSize = 0L;
            int completedCount = 0;
            // One configuration serves every file, so its callbacks keep adding to completedCount
            // and downloadedSize across the whole loop.
            OctaneConfiguration configuration = new OctaneConfiguration()
            {
                Parts = 4,
                BufferSize = 8192,
                ShowProgress = false,
                BytesPerSecond = 1,
                UseProxy = false,
                Proxy = null,
                DoneCallback = (S, Total) =>
                {
                    if (S)
                    {
                        GlobalInfo.Log.Info(savePath + " 文件下载成功");
                    }
                    completedCount++;
                },
                DownloadingCallback = sp =>
                {
                    downloadedSize += sp;
                },
                NumRetries = 10,
            };
            foreach (string AddressKey in filesPath.Item1)
            {
                string FileName = Path.GetFileName(AddressKey);
                // Names lacking the original size get it prefixed along with 12666, e.g. size 2048
                // and "out.png" give "204812666out.png".
                if (!FileName.Contains(RenderSettingInfo.GetOriginalFileSize(downloadInfo).ToString()))
                {
                    FileName = string.Concat(RenderSettingInfo.GetOriginalFileSize(downloadInfo).ToString(), 12666.ToString(), FileName);
                }
                GlobalInfo.Log.Info(AddressKey);
                GlobalInfo.Log.Info(Path.Combine(savePath, FileName));
                Boolean RES = await Engine.DownloadFile(AddressKey, tokenSource, Path.Combine(savePath, FileName), configuration);
                // The first failed download ends Run and skips any remaining files.
                if (!RES)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 任务结果文件的下载地址（结果域名 + 服务器上的输出路径）
        /// </summary>
        private static Tuple<List<string>, long> GetFilesPath(RenderDownloadInfo downloadInfo)
        {
            var files = new List<string>();
            if (!string.IsNullOrEmpty(downloadInfo.Domain) && !string.IsNullOrEmpty(downloadInfo.ServerFilePath))
            {
                // Trimming the slashes leaves exactly one between the parts, e.g. "d/" and
                // "/p/x.png" give "d/p/x.png".
                files.Add(downloadInfo.Domain.TrimEnd('/') + "/" + downloadInfo.ServerFilePath.TrimStart('/'));
            }
            // The second item carries the task id; Run only reads the list.
            return new Tuple<List<string>, long>(files, downloadInfo.TaskId);
        }
    }
}
