namespace SyviLix.ViewModels.Message
{
    /// <summary>
    /// Numbering starts at 1, so no member has the value 0 and a default CardsType matches no card.
    /// Comment through VIPExpiration run from 1 to 20. Values 21 to 30 are unused, and
    /// CasesComments restarts the run at 31, so DesignAppointment is 32 and EnterpriseRenderTask is
    /// 39. Adding a member before VIPExpiration, or between CasesComments and EnterpriseRenderTask,
    /// renumbers every later member.
    /// </summary>
    public enum CardsType
    {
        /// <summary>
        /// 评论
        /// </summary>
        Comment = 1,

        /// <summary>
        /// 评论回复
        /// </summary>
        CommentReply,

        /// <summary>
        /// 评论赞
        /// </summary>
        CommentThumbsUp,

        /// <summary>
        /// 喜欢
        /// </summary>
        Like,

        /// <summary>
        /// 订阅
        /// </summary>
        Subscribe,

        /// <summary>
        /// 作品已上传
        /// </summary>
        Uploaded,

        /// <summary>
        /// 脚本评论
        /// </summary>
        ScriptComment,

        /// <summary>
        /// 脚本评论回复
        /// </summary>
        ScriptCommentReply,

        /// <summary>
        /// 脚本评论赞
        /// </summary>
        ScriptCommentThumbsUp,

        /// <summary>
        /// 案例评论回复
        /// </summary>
        CasesCommentReply,

        /// <summary>
        /// 案例评论赞
        /// </summary>
        CasesCommentThumbsUp,

        /// <summary>
        /// 渲云任务
        /// </summary>
        RenderTask,

        /// <summary>
        /// 纠错信息
        /// </summary>
        Correction,

        /// <summary>
        /// 全景图预约
        /// </summary>
        PanoramaAppointment,

        /// <summary>
        /// 反馈
        /// </summary>
        Feedback,

        /// <summary>
        /// 优惠券
        /// </summary>
        Coupons,

        /// <summary>
        /// 脚本已上传
        /// </summary>
        ScriptUploaded,

        /// <summary>
        /// 订阅者上传作品通知
        /// </summary>
        SubscriberUploaded,

        /// <summary>
        /// 充值成功通知
        /// </summary>
        Recharge,

        /// <summary>
        /// VIP到期通知
        /// </summary>
        VIPExpiration,

        /// <summary>
        /// 案例评论
        /// </summary>
        CasesComments =31,

        /// <summary>
        /// 设计预约
        /// </summary>
        DesignAppointment,

        /// <summary>
        /// 域名访问量
        /// </summary>
        VisitWebSite,

        /// <summary>
        /// 订阅通知
        /// </summary>
        EnterpriseSubscribe,

        /// <summary>
        /// 权限变更
        /// </summary>
        PermissionChanges,

        /// <summary>
        /// 企业充值通知
        /// </summary>
        EnterpriseRecharge,

        /// <summary>
        /// 余额不足
        /// </summary>
        Insufficient,

        /// <summary>
        /// 名称变更
        /// </summary>
        NameChanges,

        /// <summary>
        /// 企业渲云任务
        /// </summary>
        EnterpriseRenderTask,

        /// <summary>
        /// 私密
        /// </summary>
        Private,

        /// <summary>
        /// 付费
        /// </summary>
        PayFor,

        /// <summary>
        /// 礼物
        /// </summary>
        Reward,

        /// <summary>
        /// VIP秀
        /// </summary>
        VipShow,

        /// <summary>
        /// VIP文章
        /// </summary>
        VipPost,

        /// <summary>
        /// 转发
        /// </summary>
        Forward,

        /// <summary>
        /// 评论（动态）
        /// </summary>
        Comments,

        /// <summary>
        /// 收藏
        /// </summary>
        Collection,

        /// <summary>
        /// 预约卡片
        /// </summary>
        AppointmentCards,

        /// <summary>
        /// 聊天卡片
        /// </summary>
        ChatCards,

        /// <summary>
        /// 购物车
        /// </summary>
        StoreCarts
    }
}
