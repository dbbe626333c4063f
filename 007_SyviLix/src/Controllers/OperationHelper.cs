using PelneZa;
using PelneZa.Assist;
using SyviLix.Models;

namespace SyviLix.Controllers
{
    /// <summary>
    /// 通知卡片的详情：按卡片 ID 从脚本工具接口读取（经 <see cref="GlobalInfo.Web"/>）
    /// </summary>
    public static class OperationHelper
    {
        public static FeedbackReply ReadFeedback(int id) => Read<FeedbackReply>(WebApiUrl.MaxScriptTool_ReadFeedback, id);

        public static FeedbackReply ReadFeedbackReply(int id) => Read<FeedbackReply>(WebApiUrl.MaxScriptTool_ReadFeedbackReply, id);

        public static FeedbackReply ReadPlatformAduitResult(int id) => Read<FeedbackReply>(WebApiUrl.MaxScriptTool_ReadPlatformAduitResult, id);

        public static ActivityReply ReadActivityReply(int id) => Read<ActivityReply>(WebApiUrl.MaxScriptTool_ReadActivityReply, id);

        public static ArticleReply ReadArticleReply(int id) => Read<ArticleReply>(WebApiUrl.MaxScriptTool_ReadArticleReply, id);

        /// <summary>
        /// GET ApiUrl/path?id=，返回接口结果的 data
        /// </summary>
        private static T Read<T>(string path, int id)
        {
            return GlobalInfo.Web.Get<WebResult<T>>(Url.Combine(ApiConfig.Instance.MaxScriptToolBaseUri, path), new { id }, true).data;
        }
    }
}
