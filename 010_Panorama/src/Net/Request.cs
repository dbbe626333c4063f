using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace PelneZa.Net
{
    /// <summary>
    /// A form POST to an enterprise panorama endpoint: parameters are added one by one, the
    /// signed-in token goes in the Authorization header, and the reply is read as a WebResult.
    /// </summary>
    public class Request
    {
        static readonly HttpClient client = new HttpClient();

        readonly string url;
        readonly string token;
        readonly List<KeyValuePair<string, string>> paras = new List<KeyValuePair<string, string>>();

        public Request(string url, string token = null)
        {
            this.url = url;
            this.token = token;
        }

        public Request AddPara(string name, object value)
        {
            paras.Add(new KeyValuePair<string, string>(name, ToText(value)));
            return this;
        }

        public async Task<Response> SendAsync()
        {
            using (var message = new HttpRequestMessage(HttpMethod.Post, url))
            {
                if (!string.IsNullOrEmpty(token))
                    message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                message.Content = new FormUrlEncodedContent(paras);
                using (var reply = await client.SendAsync(message))
                {
                    return Response.Parse(await reply.Content.ReadAsStringAsync());
                }
            }
        }

        static string ToText(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case bool b:
                    return b ? "true" : "false";
                case string s:
                    return s;
                case IEnumerable list:
                    return string.Join(",", list.Cast<object>().Select(ToText));
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// The reply of a Request: status, msg and the data still as JSON.
    /// </summary>
    public class Response : WebResult
    {
        public static Response Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return new Response { status = 0, msg = string.Empty };
            var jo = JObject.Parse(json);
            return new Response { status = (int?)jo["status"] ?? 0, msg = (string)jo["msg"], data = jo["data"] };
        }

        public WebResult GetResult()
        {
            return this;
        }

        public WebResult<T> GetResult<T>()
        {
            var token = data as JToken;
            var value = token == null || token.Type == JTokenType.Null ? default(T) : token.ToObject<T>();
            return new WebResult<T> { status = status, msg = msg, data = value };
        }

        public WebPageResult<T> GetPageResult<T>()
        {
            var token = data as JToken;
            var page = token == null || token.Type == JTokenType.Null ? null : token.ToObject<PageData<T>>();
            return new WebPageResult<T> { status = status, msg = msg, data = page };
        }
    }
}
