using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 后台接口的 HTTP 客户端：相对路径拼在 <see cref="ApiAddress.Main"/> 之后，参数对象按表单/查询串发送，
    /// 返回的 JSON 转成所要的类型
    /// </summary>
    public class ApiClient : Singleton<ApiClient>, IWebClient
    {
        private static readonly HttpClient Http = new HttpClient();

        public ApiClient()
        {
            OpenTime = DateTime.Now;
        }

        public DateTime OpenTime { get; }

        /// <summary>
        /// 客户端已运行的秒数
        /// </summary>
        public int BootTime => (int)(DateTime.Now - OpenTime).TotalSeconds;

        public long GetTimeStamp() => (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

        public string GetUrl(string apiPath, object urlParam, object extraParam = null)
        {
            var url = ResolveUrl(apiPath);
            var query = Join(urlParam.ToParamString(), extraParam.ToParamString());
            if (string.IsNullOrEmpty(query))
                return url;
            return url + (url.Contains("?") ? "&" : "?") + query;
        }

        public async Task<T> GetAsync<T>(string apiPath, object urlParam, bool encrypted = true)
        {
            try
            {
                var text = await Http.GetStringAsync(GetUrl(apiPath, urlParam)).ConfigureAwait(false);
                return Convert<T>(text);
            }
            catch (Exception e) when (SendFailed(e))
            {
                return default;
            }
        }

        public T Get<T>(string apiPath, object urlParam, bool encrypted) => GetAsync<T>(apiPath, urlParam, encrypted).GetAwaiter().GetResult();

        /// <summary>
        /// 带 Cookie 的 GET：发送 cookies 中属于该地址的 Cookie，应答的 Set-Cookie 存回 cookies
        /// </summary>
        public async Task<T> GetAsync<T>(string apiPath, object urlParam, System.Net.CookieContainer cookies)
        {
            try
            {
                var uri = new Uri(GetUrl(apiPath, urlParam));
                using (var request = new HttpRequestMessage(HttpMethod.Get, uri))
                {
                    var header = cookies.GetCookieHeader(uri);
                    if (header.Length > 0)
                        request.Headers.Add("Cookie", header);
                    using (var response = await Http.SendAsync(request).ConfigureAwait(false))
                    {
                        response.EnsureSuccessStatusCode();
                        if (response.Headers.TryGetValues("Set-Cookie", out var setCookies))
                            foreach (var setCookie in setCookies)
                                cookies.SetCookies(uri, setCookie);
                        return Convert<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                    }
                }
            }
            catch (Exception e) when (SendFailed(e))
            {
                return default;
            }
        }

        public async Task<T> PostAsync<T>(string apiPath, object urlParam, bool encrypted = true)
        {
            return Convert<T>(await PostAsync(apiPath, urlParam).ConfigureAwait(false));
        }

        /// <summary>
        /// 同步的 <see cref="PostAsync{T}(string, object, bool)"/>
        /// </summary>
        public T Post<T>(string apiPath, object urlParam, bool encrypted = true) => Task.Run(() => PostAsync<T>(apiPath, urlParam, encrypted)).GetAwaiter().GetResult();

        /// <summary>
        /// 以 JSON 正文（application/json）POST，应答的 JSON 转成 T
        /// </summary>
        public async Task<T> PostJsonAsync<T>(string apiPath, object body)
        {
            try
            {
                using (var content = new StringContent(JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json"))
                using (var response = await Http.PostAsync(ResolveUrl(apiPath), content).ConfigureAwait(false))
                {
                    return Convert<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
            catch (Exception e) when (SendFailed(e))
            {
                return default;
            }
        }

        /// <summary>
        /// 以 multipart/form-data POST：formFields 为文本部分，fileFields 每个路径作为其字段名下的文件部分；应答的 JSON 转成 T
        /// </summary>
        public async Task<T> PostFilesAsync<T>(string apiPath, IDictionary<string, object> formFields, IDictionary<string, List<string>> fileFields)
        {
            try
            {
                using (var content = new MultipartFormDataContent())
                {
                    if (formFields != null)
                        foreach (var field in formFields)
                            if (field.Value != null)
                                content.Add(new StringContent(ValueText(field.Value)), field.Key);
                    if (fileFields != null)
                        foreach (var field in fileFields)
                            foreach (var path in field.Value ?? new List<string>())
                                content.Add(new ByteArrayContent(System.IO.File.ReadAllBytes(path)), field.Key, System.IO.Path.GetFileName(path));
                    using (var response = await Http.PostAsync(ResolveUrl(apiPath), content).ConfigureAwait(false))
                    {
                        return Convert<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                    }
                }
            }
            catch (Exception e) when (SendFailed(e))
            {
                return default;
            }
        }

        /// <summary>
        /// 以表单 POST 参数对象，返回应答文本
        /// </summary>
        public static async Task<string> PostAsync(string url, object pars)
        {
            try
            {
                using (var content = new FormUrlEncodedContent(ToPairs(pars)))
                using (var response = await Http.PostAsync(ResolveUrl(url), content).ConfigureAwait(false))
                {
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e) when (SendFailed(e))
            {
                return null;
            }
        }

        /// <summary>
        /// 同步的 <see cref="PostAsync(string, object)"/>
        /// </summary>
        public static string Post(string url, object pars) => Task.Run(() => PostAsync(url, pars)).GetAwaiter().GetResult();

        private static string ResolveUrl(string apiPath)
        {
            if (Uri.TryCreate(apiPath, UriKind.Absolute, out var abs) && (abs.Scheme == Uri.UriSchemeHttp || abs.Scheme == Uri.UriSchemeHttps))
                return apiPath;
            var main = ApiAddress.Main ?? "";
            if (main.EndsWith("/") && apiPath.StartsWith("/"))
                return main + apiPath.Substring(1);
            if (main.Length > 0 && !main.EndsWith("/") && !apiPath.StartsWith("/"))
                return main + "/" + apiPath;
            return main + apiPath;
        }

        private static T Convert<T>(string text)
        {
            if (typeof(T) == typeof(string))
                return (T)(object)text;
            if (string.IsNullOrEmpty(text))
                return default;
            return JsonConvert.DeserializeObject<T>(text);
        }

        /// <summary>
        /// 请求发不出去（连不上、超时、地址为空或无效）：ApiClient 的调用方得到 null 文本 / default(T)；
        /// WebRequestHelper、004 的上传和 010 的 HttpTool 也以它判断
        /// </summary>
        public static bool SendFailed(Exception e) => e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException || e is UriFormatException;

        private static string Join(string a, string b)
        {
            if (string.IsNullOrEmpty(a)) return b;
            if (string.IsNullOrEmpty(b)) return a;
            return a + "&" + b;
        }

        /// <summary>
        /// 参数对象的名/值对：字典取其项，其他对象取其公共属性，空值不发
        /// </summary>
        internal static List<KeyValuePair<string, string>> ToPairs(object pars)
        {
            var list = new List<KeyValuePair<string, string>>();
            if (pars == null)
                return list;
            if (pars is IDictionary dict)
            {
                foreach (DictionaryEntry entry in dict)
                    if (entry.Value != null)
                        list.Add(new KeyValuePair<string, string>(entry.Key.ToString(), ValueText(entry.Value)));
                return list;
            }
            foreach (var property in pars.GetType().GetProperties())
            {
                if (property.GetIndexParameters().Length > 0)
                    continue;
                var value = property.GetValue(pars);
                if (value != null)
                    list.Add(new KeyValuePair<string, string>(property.Name, ValueText(value)));
            }
            return list;
        }

        private static string ValueText(object value)
        {
            if (value is string s) return s;
            if (value is bool b) return b ? "1" : "0";
            if (value is Enum) return ((int)value).ToString();
            if (value is IFormattable f) return f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            if (value.GetType().IsClass) return JsonConvert.SerializeObject(value);
            return value.ToString();
        }
    }
}
