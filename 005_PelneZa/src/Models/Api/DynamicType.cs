namespace PelneZa.Models.Api
{
    /// <summary>
    /// 消息通知-动态类型（App端）
    /// </summary>
    public enum DynamicType
    {
        /// <summary>
        /// 通知客户_我的作品-评论
        /// </summary>
        Comment = 1,
        /// <summary>
        /// 通知客户_我的作品-评论回复
        /// </summary>
        CommentReply = 2,
        /// <summary>
        /// 通知客户_我的作品-评论点赞通知
        /// </summary>
        CommentThumbsUp = 3,
        /// <summary>
        /// 通知客户_我的作品-点赞
        /// </summary>
        Like = 4,
        /// <summary>
        /// 通知客户_我的作品-订阅
        /// </summary>
        Subscribe = 5,
        /// <summary>
        /// 通知客户_管理_发布素材
        /// </summary>
        Uploaded = 6,
        /// <summary>
        /// 通知客户_管理_剧本评论
        /// </summary>
        ScriptComment = 7,
        /// <summary>
        /// 通知客户_管理_剧本评论回复
        /// </summary>
        ScriptCommentReply = 8,
        /// <summary>
        /// 通知客户_管理_剧本评论点赞
        /// </summary>
        ScriptCommentThumbsUp = 9,
        /// <summary>
        /// 通知客户_作品评论回复
        /// </summary>
        CasesCommentReply = 10,
        /// <summary>
        /// 通知客户_作品评论点赞
        /// </summary>
        CasesCommentThumbsUp = 11,
        /// <summary>
        /// 通知客户_渲染任务到期通知
        /// </summary>
        RenderTask = 12,
        /// <summary>
        /// 通知客户_修改内容
        /// </summary>
        Correction = 13,
        /// <summary>
        /// 通知客户_预约全景设计
        /// </summary>
        PanoramaAppointment = 14,
        /// <summary>
        /// 通知客户_意见反馈
        /// </summary>
        Feedback = 15,
        /// <summary>
        /// 通知客户_优惠券发放
        /// </summary>
        Coupons = 16,
        /// <summary>
        /// 通知客户_脚本发布
        /// </summary>
        ScriptUploaded = 17,
        /// <summary>
        /// 通知客户_对方发布素材
        /// </summary>
        SubscriberUploaded = 18,
        /// <summary>
        /// 通知客户_充值到账
        /// </summary>
        Recharge = 19,
        /// <summary>
        /// 通知客户_会员到期通知
        /// </summary>
        VIPExpiration = 20,
    }
}
