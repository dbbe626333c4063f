using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace HttpServerLite
{
    /// <summary>
    /// The response to a request; Send writes status line, headers and body in one go and closes the exchange.
    /// </summary>
    public class HttpResponse
    {
        public int StatusCode { get; set; } = 200;
        public string ContentType { get; set; } = "text/plain";
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        /// <summary>
        /// Whether the response has been sent.
        /// </summary>
        public bool ResponseSent { get; private set; }

        private readonly Stream _Stream;

        internal HttpResponse(Stream stream)
        {
            _Stream = stream;
        }

        public Task<bool> Send(string data)
        {
            return Send(data == null ? new byte[0] : Encoding.UTF8.GetBytes(data));
        }

        public async Task<bool> Send(byte[] data)
        {
            if (ResponseSent) return false;
            ResponseSent = true;
            if (data == null) data = new byte[0];
            ContentLength = data.Length;

            StringBuilder header = new StringBuilder();
            header.Append("HTTP/1.1 " + StatusCode + " " + StatusDescription(StatusCode) + "\r\n");
            header.Append("Content-Type: " + ContentType + "\r\n");
            header.Append("Content-Length: " + data.Length + "\r\n");
            header.Append("Connection: close\r\n");
            foreach (KeyValuePair<string, string> h in Headers) header.Append(h.Key + ": " + h.Value + "\r\n");
            header.Append("\r\n");

            byte[] head = Encoding.UTF8.GetBytes(header.ToString());
            await _Stream.WriteAsync(head, 0, head.Length).ConfigureAwait(false);
            await _Stream.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
            await _Stream.FlushAsync().ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Length of the body sent.
        /// </summary>
        public int ContentLength { get; private set; }

        private static string StatusDescription(int statusCode)
        {
            switch (statusCode)
            {
                case 200: return "OK";
                case 201: return "Created";
                case 204: return "No Content";
                case 301: return "Moved Permanently";
                case 302: return "Found";
                case 304: return "Not Modified";
                case 400: return "Bad Request";
                case 401: return "Unauthorized";
                case 403: return "Forbidden";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                case 500: return "Internal Server Error";
                case 501: return "Not Implemented";
                case 503: return "Service Unavailable";
                default: return "Unknown";
            }
        }
    }
}
