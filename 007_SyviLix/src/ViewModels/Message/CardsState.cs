using System.ComponentModel;

namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 卡片的状态
    /// </summary>
    public enum CardsState
    {
        /// <summary>
        /// 未读
        /// </summary>
        [Description("未读")]
        Unread,

        /// <summary>
        /// 已读
        /// </summary>
        [Description("已读")]
        Read,

        /// <summary>
        /// 已回复
        /// </summary>
        [Description("已回复")]
        Replied,

        /// <summary>
        /// 可用
        /// </summary>
        [Description("可用")]
        Enble
    }
}
