/*
 * Adds an extension on HttpContent with a cancellation-token signature that returns the stream
 * from HttpContent's own ReadAsStreamAsync.
 */
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;

namespace CloudRenderWindows.OctaneEngine
{
    public static class Extensions
    {
        public static Task<Stream> ReadAsStreamAsync(this HttpContent httpContent, CancellationToken cancellationToken) 
        {
            return httpContent.ReadAsStreamAsync();
        }
    }
}
