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
    }
}
