using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PayloadParsing;

namespace HttpServerLite
{
    /// <summary>
    /// An HTTP request: request line, headers and the body given by Content-Length.
    /// </summary>
    public class HttpRequest
    {
        public string SourceIp { get; }
        public int SourcePort { get; }
        public HttpMethod Method { get; }
        /// <summary>
        /// The URL as sent, with its query.
        /// </summary>
        public string Url { get; }
        /// <summary>
        /// The URL without its query.
        /// </summary>
        public string Path { get; }
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Data { get; }

        public string DataAsString
        {
            get { return Data == null ? null : Encoding.UTF8.GetString(Data); }
        }

        internal HttpRequest(string ipPort, Stream stream)
        {
            string ip;
            int port;
            StringPayloadParser.SplitLabelAndNumber(ipPort, out ip, out port);
            SourceIp = ip;
            SourcePort = port;

            string[] requestLine = ReadLine(stream).Split(' ');
            if (requestLine.Length < 3) throw new IOException("Malformed request line.");
            Method = (HttpMethod)Enum.Parse(typeof(HttpMethod), requestLine[0], true);
            Url = requestLine[1];
            int query = Url.IndexOf('?');
            Path = query < 0 ? Url : Url.Substring(0, query);

            string line;
            while ((line = ReadLine(stream)) != "")
            {
                int colon = line.IndexOf(':');
                if (colon < 1) continue;
                StringPayloadParser.AddOrAppendEntry(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim(), Headers);
            }

            string contentLength;
            if (Headers.TryGetValue("Content-Length", out contentLength))
            {
                Data = StringPayloadParser.ReadBytesFromStream(65536, Convert.ToInt64(contentLength), stream);
            }
        }

        private static string ReadLine(Stream stream)
        {
            List<byte> line = new List<byte>();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0) throw new IOException("Connection closed before the request headers ended.");
                if (b == '\n') break;
                if (b != '\r') line.Add((byte)b);
            }
            return Encoding.UTF8.GetString(line.ToArray());
        }
    }
}
