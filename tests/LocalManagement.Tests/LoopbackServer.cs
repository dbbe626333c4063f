using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace LocalManagement.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that answers every request with one fixed body (or the body chosen by
    /// its path and query) and keeps what it got.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LoopbackServer(string replyBody) : this(_ => replyBody)
        {
        }

        public LoopbackServer(Func<string, string> reply)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await _listener.GetContextAsync(); }
                    catch { return; }
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    Requests.Enqueue(new Received(context.Request.HttpMethod, context.Request.Url.PathAndQuery, context.Request.ContentType, body));
                    var bytes = Encoding.UTF8.GetBytes(reply(context.Request.Url.PathAndQuery));
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public int Port { get; }

        public string Url => $"http://127.0.0.1:{Port}";

        public ConcurrentQueue<Received> Requests { get; } = new ConcurrentQueue<Received>();

        public void Dispose()
        {
            _listener.Close();
        }

        public class Received
        {
            public Received(string method, string path, string contentType, string body)
            {
                Method = method;
                Path = path;
                ContentType = contentType;
                Body = body;
            }

            public string Method { get; }
            public string Path { get; }
            public string ContentType { get; }
            public string Body { get; }
        }
    }
}
