using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PelneZa.Helpers
{
    /// <summary>
    /// 带请求头的接口请求：正文按文本 POST，给定的请求头（如 Authorization）一并发送，应答的 JSON 转成 WebResult
    /// </summary>
    public static class WebRequestHelper
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// POST 后把应答转成 WebResult&lt;T&gt;；请求发不出去（连不上、超时、地址为空或无效）时为失败的结果，同 ApiClient
        /// </summary>
        public static async Task<WebResult<T>> HttpResult<T>(string url, string body, WebHeaderCollection headers)
        {
            try
            {
                using (var response = await Http.SendAsync(CreateRequest(url, body, headers)).ConfigureAwait(false))
                {
                    return JsonConvert.DeserializeObject<WebResult<T>>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
            catch (Exception e) when (ApiClient.SendFailed(e))
            {
                return WebResult<T>.Failed(e.Message);
            }
        }

        /// <summary>
        /// 同步发出请求：结果的状态取 HTTP 状态（成功为 1），data 为读取并转换应答正文的任务
        /// </summary>
        public static WebResult<Task<T>> HttpResultWeb<T>(string url, string body, WebHeaderCollection headers)
        {
            var response = Task.Run(() => Http.SendAsync(CreateRequest(url, body, headers))).GetAwaiter().GetResult();
            var data = response.Content.ReadAsStringAsync().ContinueWith(t => JsonConvert.DeserializeObject<T>(t.Result));
            return new WebResult<Task<T>>(response.IsSuccessStatusCode ? 1 : 0, response.ReasonPhrase, data);
        }

        private static HttpRequestMessage CreateRequest(string url, string body, WebHeaderCollection headers)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new StringContent(body ?? "", Encoding.UTF8, "application/json");
            if (headers != null)
                foreach (string key in headers.AllKeys)
                    request.Headers.TryAddWithoutValidation(key, headers[key]);
            return request;
        }
    }
}
