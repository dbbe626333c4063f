using CloudRenderWindows.Enum;
using CloudRenderWindows.ViewModels;

namespace CloudRenderWindows.Transfer
{
    /// <summary>
    /// 3x 传输进度回调：把上传/下载进度写到任务列表对应的行
    /// </summary>
    public static class FileUploadProgress
    {
        public static void RenderUpload(long taskId, long progress)
        {
            Render3xViewModel.Instance.InsertOrUpdateTask(null, Render3xStatus.Uploading, progress, taskId);
        }

        public static void RenderDownload(long taskId, long progress)
        {
            Render3xViewModel.Instance.DownloadUpdataTask(taskId, Render3xStatus.Downloading, progress);
        }
    }
}
