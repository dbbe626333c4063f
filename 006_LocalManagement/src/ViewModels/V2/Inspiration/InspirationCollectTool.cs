using LocalManagement.Apis.Inspiration;
using PelneZa;

namespace LocalManagement.ViewModels.V2.Inspiration
{
    /// <summary>
    /// 灵感采集工具（获取灵感按钮打开的地址）
    /// </summary>
    public class InspirationCollectTool
    {
        public static InspirationCollectTool Instance { get; } = new InspirationCollectTool();

        private string _collectInspirationToolUrl;

        /// <summary>
        /// 灵感采集工具地址；未另行设置时为灵感接口下的采集工具页
        /// </summary>
        public string CollectInspirationToolUrl
        {
            get => _collectInspirationToolUrl ?? HttpRequestClient.UrlJoin(UrlInspiration.ApiUrl, "collectTool");
            set => _collectInspirationToolUrl = value;
        }
    }
}
