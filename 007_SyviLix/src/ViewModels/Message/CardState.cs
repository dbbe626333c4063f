namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 通知卡片（建议反馈）的处理状态
    /// </summary>
    public enum CardState
    {
        /// <summary>
        /// 已回复
        /// </summary>
        Reply = 1,

        /// <summary>
        /// 已关闭
        /// </summary>
        Close
    }
}
