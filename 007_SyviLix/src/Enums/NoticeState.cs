namespace SyviLix.Enums
{
    /// <summary>
    /// 本地通知的状态
    /// </summary>
    public enum NoticeState
    {
        提示,
        错误
    }
}
