using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelneZa;
using System.Threading.Tasks;

namespace SyviLix
{
    /// <summary>
    /// 用户数据接口（经 <see cref="GlobalInfo.Web"/>），应答的 data 以 JSON 文本交回
    /// </summary>
    public static class TcpHttpService
    {
        /// <summary>
        /// 当前用户的记录（参数如 { type }）
        /// </summary>
        public static async Task<WebResult<string>> UserLogsAsync(object para)
        {
            var reply = await GlobalInfo.Web.GetAsync<WebResult<JToken>>(GlobalInfo.Web.GetUrl("user/logs", para, new { token = GlobalInfo.UserToken }), null);
            var result = new WebResult<string> { data = reply.data?.ToString(Formatting.None) };
            result.Merge(reply);
            return result;
        }
    }
}
