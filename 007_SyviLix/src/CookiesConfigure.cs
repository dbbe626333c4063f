using System;
using System.Collections.Generic;
using System.Net;

namespace SyviLix
{
    /// <summary>
    /// Keeps one cookie container per site host, so the requests made with it carry the cookies
    /// that site set earlier.
    /// </summary>
    public static class CookiesConfigure
    {
        static readonly Dictionary<string, CookieContainer> containers = new Dictionary<string, CookieContainer>();

        /// <summary>
        /// The container of the uri's host, created empty on first use.
        /// </summary>
        public static CookieContainer GetCookiesContainer(Uri uri)
        {
            lock (containers)
            {
                if (!containers.TryGetValue(uri.Host, out var container))
                    containers[uri.Host] = container = new CookieContainer();
                return container;
            }
        }
    }
}
