using System;
using System.IO;
using System.Net;

namespace Utils
{
    public enum ResultType
    {
        String,
        Byte
    }

    /// <summary>
    /// 一次 GET 请求的参数
    /// </summary>
    public class HttpItem
    {
        public string URL { get; set; }
        public int Timeout { get; set; } = 100000;
        public ResultType ResultType { get; set; }
        public bool Allowautoredirect { get; set; }
    }

    /// <summary>
    /// 请求结果：状态码与内容（按 ResultType 为文本或字节）
    /// </summary>
    public class HttpResult
    {
        public HttpStatusCode StatusCode { get; set; }
        public string Html { get; set; }
        public byte[] ResultByte { get; set; }
    }

    public class HttpHelper
    {
        /// <summary>
        /// 同步发出 GET 请求；网络错误时状态码取应答的，没有应答为 0
        /// </summary>
        public HttpResult GetHtml(HttpItem item)
        {
            var result = new HttpResult();
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(item.URL);
                request.Timeout = item.Timeout;
                request.AllowAutoRedirect = item.Allowautoredirect;
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    result.StatusCode = response.StatusCode;
                    if (item.ResultType == ResultType.Byte)
                        result.ResultByte = memory.ToArray();
                    else
                        result.Html = System.Text.Encoding.UTF8.GetString(memory.ToArray());
                }
            }
            catch (WebException ex)
            {
                result.StatusCode = (ex.Response as HttpWebResponse)?.StatusCode ?? 0;
                result.Html = ex.Message;
            }
            catch (UriFormatException ex)
            {
                result.Html = ex.Message;
            }
            return result;
        }
    }
}
