using System.Threading.Tasks;
using PelneZa;

namespace LocalManagement.Apis.Inspiration
{
    /// <summary>
    /// 灵感服务的账号绑定请求
    /// </summary>
    public static class InspirationClient
    {
        /// <summary>
        /// QQ 绑定页地址
        /// </summary>
        public static string BindZhuoHuQqUrl => HttpRequestClient.UrlJoin(UrlInspiration.ApiUrl, "bindQq");

        /// <summary>
        /// 取 QQ 绑定页的地址，请求失败时为 null
        /// </summary>
        public static async Task<string> BindZhuoHuQq()
        {
            var result = await GlobalInfo.Web.PostAsync<WebResult<string>>(BindZhuoHuQqUrl, null, true);
            return result != null && result.IsOk ? result.data : null;
        }
    }
}
