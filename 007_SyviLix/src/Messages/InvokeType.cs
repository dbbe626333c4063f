namespace SyviLix.Messages
{
    /// <summary>
    /// 卡片请求外部执行的操作
    /// </summary>
    public enum InvokeType
    {
        /// <summary>
        /// 打开用户（主页）
        /// </summary>
        OpenUser,

        /// <summary>
        /// 打开网页
        /// </summary>
        WebRun
    }
}
