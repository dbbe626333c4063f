using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace FirstPage.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that records the last request and answers with a set reply.
    /// </summary>
    sealed class FeedServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// The one server ApiAddress.Main points at: the addresses built from it once, on first use
        /// (the home feed's, ResUrl's, UrlDownload's), all reach it whichever test runs first.
        /// </summary>
        public static FeedServer Shared { get; } = StartShared();

        static FeedServer StartShared()
        {
            var server = new FeedServer();
            PelneZa.ApiAddress.Main = server.Address;
            return server;
        }

        public FeedServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Address);
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch { return; }
                    Path = context.Request.Url.PathAndQuery;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        Body = reader.ReadToEnd();
                    var bytes = Encoding.UTF8.GetBytes(Reply);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public string Address { get; }
        public string Reply { get; set; }
        public string Path { get; private set; }
        public string Body { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
