using System.Threading.Tasks;

namespace FirstPage
{
    /// <summary>
    /// Stand-in for the sign-in service's password-free login exchange: it calls no server and
    /// answers an empty token, so the recharge page opens without a carried login.
    /// </summary>
    public static class RequestHelper
    {
        public static Task<string> ApiPostResultAsync(string host, string path, string data, string webUrl, string url)
        {
            return Task.FromResult(string.Empty);
        }
    }
}
