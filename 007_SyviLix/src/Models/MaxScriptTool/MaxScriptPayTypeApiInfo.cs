namespace SyviLix.Models.MaxScriptTool
{
    /// <summary>
    /// 脚本的一种付款方式
    /// </summary>
    public class MaxScriptPayTypeApiInfo
    {
        /// <summary>
        /// 是否分期
        /// </summary>
        public bool IsStaging { get; set; }

        /// <summary>
        /// 分期价格
        /// </summary>
        public int StagingPrice { get; set; }
    }
}
