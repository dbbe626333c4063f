using System.IO;

namespace HttpServerLite
{
    /// <summary>
    /// One HTTP request read from a connection, and the response to it.
    /// </summary>
    public class HttpContext
    {
        public HttpRequest Request { get; }

        public HttpResponse Response { get; }

        internal HttpContext(string ipPort, Stream stream)
        {
            Request = new HttpRequest(ipPort, stream);
            Response = new HttpResponse(stream);
        }
    }
}
