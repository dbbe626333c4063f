namespace DownloadManagement
{
    /// <summary>
    /// 下载文件状态
    /// </summary>
    public enum FileStatus
    {
        DownloadDecompressError
    }
}
