/*
 * Declares three static HttpServerLite handlers, bound by attribute to requests by exact path, by
 * path with named placeholders, and by regular expression.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using HttpServerLite;

namespace MiddleNetWork.Models
{
    public class NormenoControllerBase
    {
        [StaticRoute(HttpMethod.POST, "/static")]
        public async static Task MyStaticRoute(HttpContext ctx)
        {
        }

        [ParameterRoute(HttpMethod.GET, "/{version}/api/{id}")]
        public async static Task MyParameterRoute(HttpContext ctx)
        {
        }

        /// <summary>
        /// Matches paths such as /dynamic/42; the anchors reject any extra prefix or suffix.
        /// </summary>
        [DynamicRoute(HttpMethod.GET, "^/dynamic/\\d+$")]
        public async static Task MyDynamicRoute(HttpContext ctx)
        {
        }
    }
}
