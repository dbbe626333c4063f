namespace SyviLix.Enums
{
    /// <summary>
    /// 回复框按钮的操作（按钮的 Tag）
    /// </summary>
    public enum SuggestReplySend
    {
        /// <summary>
        /// 无操作
        /// </summary>
        None,

        /// <summary>
        /// 发送回复
        /// </summary>
        SendClick
    }
}
