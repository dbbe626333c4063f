/*
 * Downloads a render task's output to a local save path through one of three storage back ends,
 * then, only on success, records and reports it. The downloader's result flag gates all the
 * bookkeeping: clearing a failure entry, storing the task in SQLite and the settings list, marking
 * it Downloaded in the view model and posting to the server.
 */
using PelneZa;
using CloudRenderWindows.DB;
using CloudRenderWindows.Enum;
using CloudRenderWindows.ViewModels;
using RalriLia.Shared.Model;
using RalriLia.Shared.Render;
using PelneZa.Business.Render;
using PelneZa.Models.DataBase;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace CloudRenderWindows.Transfer
{
    public partial class LLTaskRender
    {
        public async Task CreateDownTask(RenderDownloadInfo downloadInfo)
        {
            // Every back end writes to this one path, which is later stored as TaskSavePath.
            string localOutFile = CloudRenderWindows.ViewModels.RenderSettingInfo.GetSavePath(downloadInfo);
            bool result;
            // StorageType 10 wins even if OssBucket matches a COS host; anything else falls to
            // UCloud.
            if (downloadInfo.StorageType == 10)
            {
                result = await AliDownload(downloadInfo, localOutFile, tokenSource);
            }
            else if (downloadInfo.OssBucket.Contains("myqcloud.com") || downloadInfo.OssBucket.Contains("COS_HOST_MARKER"))
            {
                result = await CosDownload(downloadInfo, localOutFile);
            }
            else
            {
                // Unlike the other two downloads, this one is not awaited.
                result = UCloudDownload(downloadInfo, localOutFile);
            }
            // On failure nothing is recorded, reported or thrown.
            if (result)
            {
                var failInfo = RenderData.downloadFail3Infos.FirstOrDefault(x => x.TaskId == downloadInfo.TaskId);
                if (failInfo != null)
                {
                    // Only the first failure entry for this task is removed.
                    RenderData.downloadFail3Infos.Remove(failInfo);
                }
                LLRender dbTask = new LLRender();
                dbTask.TaskId = downloadInfo.TaskId;
                dbTask.TaskSavePath = localOutFile;
                await RenderSqlLiteDB.AddRenderTask(dbTask);
                CloudRenderWindows.ViewModels.RenderSettingInfo.AddRenders(dbTask);
                Render3xViewModel.Instance.DownloadUpdataTask(downloadInfo.TaskId, Render3xStatus.Downloaded, 0d);
                var line = Render3xViewModel.Instance.LineInfo.Values.FirstOrDefault(x => x.Type == 498);
                // The server's reply is ignored.
                await GlobalInfo.Web.RenderAsyncEx<Render3xResultDto>(Render3xUrl.DownloadTaskCountUrl,
                    new { min = AppHelper.RenderToPluginData.Min, taskId = downloadInfo.TaskId }, HttpMethod.Post);
            }
        }
    }
}
