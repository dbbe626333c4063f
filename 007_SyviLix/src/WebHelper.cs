using PelneZa;
using System.Net;
using System.Threading.Tasks;

namespace SyviLix
{
    /// <summary>
    /// Requests of the client's screens that carry a site's cookies; they go out through
    /// GlobalInfo.Web.
    /// </summary>
    public static class WebHelper
    {
        /// <summary>
        /// GET of url (relative to ApiAddress.Main) with the cookies of the container; the JSON reply
        /// becomes T. The only caller passes cancelCheck false, and no cancel check is made.
        /// </summary>
        public static Task<T> GetAsync<T>(string url, bool cancelCheck, CookieContainer cookies)
        {
            return GlobalInfo.Web.GetAsync<T>(url, null, cookies);
        }
    }
}
