using Newtonsoft.Json;
using PelneZa;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// The local download service (on this machine): JSON requests to its HTTP port. No answer (the
    /// service is not running or does not answer in time) gives null.
    /// </summary>
    public class LDKSocket
    {
        public static LDKSocket Request { get; } = new LDKSocket();

        public static string BaseUrl { get; set; } = "http://127.0.0.1:6800/";

        private static readonly HttpClient Http = new HttpClient();

        public async Task<object> Post(string path, object body)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                var response = await Http.PostAsync(BaseUrl + path, content);
                return JsonConvert.DeserializeObject<WebResult<object>>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                return null;
            }
        }
    }
}
