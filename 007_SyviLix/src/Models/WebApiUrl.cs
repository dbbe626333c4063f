namespace SyviLix.Models
{
    /// <summary>
    /// 接口地址（相对 WebBase.ApiUrl）
    /// </summary>
    public static class WebApiUrl
    {
        /// <summary>
        /// 脚本工具：提交建议反馈
        /// </summary>
        public const string MaxScriptTool_Feedback = "Feedback";

        /// <summary>
        /// 脚本工具：回复文章评论
        /// </summary>
        public const string MaxScriptTool_ArticleReply1 = "ArticleReply1";

        /// <summary>
        /// 脚本工具：回复反馈评论
        /// </summary>
        public const string MaxScriptTool_FeedbackComment = "FeedbackComment";

        /// <summary>
        /// 脚本工具：按 id 读取一条反馈、反馈回复、平台审核结果、活动回复、文章回复
        /// </summary>
        public const string MaxScriptTool_ReadFeedback = "ReadFeedback";
        public const string MaxScriptTool_ReadFeedbackReply = "ReadFeedbackReply";
        public const string MaxScriptTool_ReadPlatformAduitResult = "ReadPlatformAduitResult";
        public const string MaxScriptTool_ReadActivityReply = "ReadActivityReply";
        public const string MaxScriptTool_ReadArticleReply = "ReadArticleReply";
    }
}
