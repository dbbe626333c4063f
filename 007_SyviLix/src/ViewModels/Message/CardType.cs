namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// 通知卡片的类型
    /// </summary>
    public enum CardType
    {
        /// <summary>
        /// 评论
        /// </summary>
        Comment,

        /// <summary>
        /// 邀请
        /// </summary>
        Invite,

        /// <summary>
        /// 支付
        /// </summary>
        Payment,

        /// <summary>
        /// 系统
        /// </summary>
        System,

        /// <summary>
        /// 反馈评论
        /// </summary>
        FeedBackComment,

        /// <summary>
        /// 活动评论
        /// </summary>
        ActivityComment,

        /// <summary>
        /// 文章评论
        /// </summary>
        ArticleComment,

        /// <summary>
        /// 反馈结果
        /// </summary>
        FeedBackResult,

        /// <summary>
        /// 平台审核结果
        /// </summary>
        PlatformAuditResult,

        /// <summary>
        /// 报名状态更新
        /// </summary>
        ActivitySignUpdate,

        /// <summary>
        /// 关注提醒
        /// </summary>
        AttRemind,

        /// <summary>
        /// 系统信息订阅
        /// </summary>
        SysRecommend
    }
}
