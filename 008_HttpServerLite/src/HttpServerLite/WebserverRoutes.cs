using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace HttpServerLite
{
    /// <summary>
    /// Webserver routes: static (method and path), content (path) and the default route.
    /// </summary>
    public class WebserverRoutes
    {
        /// <summary>
        /// Route invoked in the absence of another route match.
        /// </summary>
        public Func<HttpContext, Task> Default { get; set; } = null;

        public StaticRouteManager Static { get; } = new StaticRouteManager();

        public ContentRouteManager Content { get; } = new ContentRouteManager();

        public WebserverRoutes()
        {
        }

        public WebserverRoutes(Func<HttpContext, Task> defaultRoute)
        {
            Default = defaultRoute;
        }

        /// <summary>
        /// Routes matched by method and exact path.
        /// </summary>
        public class StaticRouteManager
        {
            private readonly Dictionary<string, Func<HttpContext, Task>> _Routes = new Dictionary<string, Func<HttpContext, Task>>();

            public bool AddStatic(HttpMethod method, string path, Func<HttpContext, Task> handler)
            {
                lock (_Routes)
                {
                    string key = method + " " + path.ToLower();
                    if (_Routes.ContainsKey(key)) return false;
                    _Routes.Add(key, handler);
                    return true;
                }
            }

            internal Func<HttpContext, Task> Match(HttpMethod method, string path)
            {
                lock (_Routes)
                {
                    Func<HttpContext, Task> handler;
                    return _Routes.TryGetValue(method + " " + path.ToLower(), out handler) ? handler : null;
                }
            }
        }

        /// <summary>
        /// Routes matched by path; a path ending in "/" also matches everything below it.
        /// </summary>
        public class ContentRouteManager
        {
            private readonly Dictionary<string, Func<HttpContext, Task>> _Routes = new Dictionary<string, Func<HttpContext, Task>>();

            public bool Add(string path, Func<HttpContext, Task> handler)
            {
                lock (_Routes)
                {
                    string key = path.ToLower();
                    if (_Routes.ContainsKey(key)) return false;
                    _Routes.Add(key, handler);
                    return true;
                }
            }

            internal Func<HttpContext, Task> Match(string path)
            {
                string url = path.ToLower();
                lock (_Routes)
                {
                    foreach (KeyValuePair<string, Func<HttpContext, Task>> route in _Routes)
                    {
                        if (url == route.Key || (route.Key.EndsWith("/") && url.StartsWith(route.Key))) return route.Value;
                    }
                }
                return null;
            }
        }
    }
}
