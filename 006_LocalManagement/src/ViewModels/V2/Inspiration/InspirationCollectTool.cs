namespace LocalManagement.ViewModels.V2.Inspiration
{
    /// <summary>
    /// 灵感采集工具（获取灵感按钮打开的地址）
    /// </summary>
    public class InspirationCollectTool
    {
        public static InspirationCollectTool Instance { get; } = new InspirationCollectTool();

        /// <summary>
        /// 灵感采集工具地址；未设置时按钮不打开网页
        /// </summary>
        public string CollectInspirationToolUrl { get; set; }
    }
}
