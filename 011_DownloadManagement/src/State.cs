namespace DownloadManagement
{
    /// <summary>
    /// 下载状态
    /// </summary>
    public enum State
    {
        Wait,
        Start,
        Verify,
        Decompress,
        Complete,
        Error = 9999,
        Waiting = Wait,
        Normal = Wait,
        Committed = Complete,
        Parse = Start
    }
}
