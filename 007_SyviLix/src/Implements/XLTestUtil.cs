using System.Net;

namespace SyviLix.Implements
{
    /// <summary>
    /// 下载测试
    /// </summary>
    public static class XLTestUtil
    {
        /// <summary>
        /// 以 HEAD 请求 url，返回 HTTP 状态码（无应答时为 0）
        /// </summary>
        public static int DownloaderTest(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "HEAD";
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return (int)response.StatusCode;
            }
            catch (WebException e)
            {
                return e.Response is HttpWebResponse response ? (int)response.StatusCode : 0;
            }
        }
    }
}
