namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 列表项（ThingInfo.Status）的下载状态
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// 已下载
        /// </summary>
        Completed = 3,

        /// <summary>
        /// 下载出错
        /// </summary>
        Error = 4,
    }
}
