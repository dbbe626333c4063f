using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelneZa;

namespace CloudRenderWindows
{
    /// <summary>
    /// 3x 渲染接口的请求：参数对象以 JSON 发送（GET 时拼成查询串），登录令牌放在 Authorization 头，
    /// 应答 JSON 转成所要的类型；请求失败或应答无法解析时返回 null
    /// </summary>
    public static class Render3xClient
    {
        private static readonly HttpClient Http = new HttpClient();

        public static Task<T> RenderAsyncEx<T>(this ApiClient client, string url, object data, HttpMethod method)
        {
            return SendAsync<T>(method, url, data, CancellationToken.None);
        }

        public static Task<T> RenderAsyncEx<T>(this ApiClient client, string url, object data, CancellationToken token)
        {
            return SendAsync<T>(HttpMethod.Post, url, data, token);
        }

        public static Task<T> RenderGetResponseAsync<T>(this ApiClient client, string url, object param)
        {
            return SendAsync<T>(HttpMethod.Get, url, param, CancellationToken.None);
        }

        /// <summary>
        /// 3x 服务器时间（Unix 秒）；应答为数字，或带 Data 字段的 JSON
        /// </summary>
        public static async Task<long> GetServerTimeAsync(this ApiClient client)
        {
            string text = await SendAsync<string>(HttpMethod.Get, PelneZa.Implements.Api.WebUrl.Render3xServerTimeUrl, null, CancellationToken.None);
            if (string.IsNullOrWhiteSpace(text))
            {
                return 0;
            }
            text = text.Trim();
            if (long.TryParse(text.Trim('"'), out long value))
            {
                return value;
            }
            var data = Newtonsoft.Json.Linq.JObject.Parse(text);
            var token = data["Data"] ?? data["data"];
            return token == null ? 0 : (long)token;
        }

        private static async Task<T> SendAsync<T>(HttpMethod method, string url, object data, CancellationToken token)
        {
            try
            {
                if (method == HttpMethod.Get)
                {
                    url = url.ToParamString(data);
                }
                using (var request = new HttpRequestMessage(method, url))
                {
                    if (method != HttpMethod.Get && data != null)
                    {
                        request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
                    }
                    if (!string.IsNullOrEmpty(GlobalInfo.UserToken))
                    {
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", GlobalInfo.UserToken);
                    }
                    using (var response = await Http.SendAsync(request, token).ConfigureAwait(false))
                    {
                        string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            GlobalInfo.Log.Error($"render3x {method} {url}: {(int)response.StatusCode}");
                            return default(T);
                        }
                        if (typeof(T) == typeof(string))
                        {
                            return (T)(object)text;
                        }
                        return JsonConvert.DeserializeObject<T>(text);
                    }
                }
            }
            catch (Exception ex) when (!(ex is OperationCanceledException) || !token.IsCancellationRequested)
            {
                GlobalInfo.Log.Error($"render3x {method} {url}: {ex.Message}");
                return default(T);
            }
        }
    }
}
