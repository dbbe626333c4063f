namespace DownloadManagement
{
    /// <summary>
    /// 下载器版本
    /// </summary>
    public enum Edition
    {
    }
}
