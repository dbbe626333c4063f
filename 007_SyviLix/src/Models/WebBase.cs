using Newtonsoft.Json.Linq;
using PelneZa;
using System;
using System.Threading.Tasks;

namespace SyviLix.Models
{
    /// <summary>
    /// 向 ApiUrl 下的接口发送请求（经 <see cref="GlobalInfo.Web"/>）
    /// </summary>
    public class WebBase
    {
        public string ApiUrl { get; set; }

        /// <summary>
        /// "get" 以 GET 请求，其他以 JSON 正文 POST；返回接口结果
        /// </summary>
        public Task<WebResult> SendAsync(WebApiOpts opts, string json)
        {
            var url = Url.Combine(ApiUrl, opts.Url);
            if (string.Equals(opts.Method, "get", StringComparison.OrdinalIgnoreCase))
                return GlobalInfo.Web.GetAsync<WebResult>(url, null);
            return GlobalInfo.Web.PostJsonAsync<WebResult>(url, JToken.Parse(json));
        }
    }
}
