using System.Linq;

namespace LocalManagement
{
    public static class HttpRequestClient
    {
        /// <summary>
        /// Joins URL parts with single slashes: ("http://a/", "/b", "c") gives "http://a/b/c".
        /// </summary>
        public static string UrlJoin(params string[] parts)
        {
            var items = parts.Where(p => !string.IsNullOrEmpty(p)).ToArray();
            if (items.Length == 0)
            {
                return "";
            }
            return string.Join("/", items.Select((p, i) => i == 0 ? p.TrimEnd('/') : p.Trim('/')));
        }
    }
}
