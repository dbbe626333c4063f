// Stand-in for NetCoreServer's WsServer (not served): a WebSocket server on WebSocketSharp's HttpServer that
// creates one session per connection through CreateSession, serves static files from a folder, and sends
// text to every session.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using WebSocketSharp.Server;

namespace NetCoreServer
{
    public class WsServer
    {
        private const string ServicePath = "/";

        private readonly IPAddress _Address;
        private readonly int _Port;
        private HttpServer _Http;
        private string _StaticPath;
        private string _ContentPath;

        /// <summary>
        /// Receives the server's log lines.
        /// </summary>
        public event Action<string> logHandler;

        public WsServer(IPAddress address, int port)
        {
            _Address = address;
            _Port = port;
        }

        public bool IsStarted { get { return _Http != null && _Http.IsListening; } }

        /// <summary>
        /// Answers GET requests under path with the files of the folder contentPath ("index.html" for a folder);
        /// a relative contentPath is taken from the program's folder.
        /// </summary>
        public void AddStaticContent(string path, string contentPath)
        {
            _StaticPath = path.EndsWith("/") ? path : path + "/";
            _ContentPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, contentPath));
        }

        public bool Start()
        {
            if (IsStarted) return false;
            OnStarting();
            _Http = new HttpServer(_Address, _Port);
            _Http.Log.Output = (data, file) => Log(data.Message);
            if (_ContentPath != null)
            {
                _Http.DocumentRootPath = _ContentPath;
                _Http.OnGet += ServeStaticContent;
            }
            _Http.AddWebSocketService(ServicePath, () => new WsBehavior(this));
            try
            {
                _Http.Start();
            }
            catch (Exception e)
            {
                Log(e.Message);
                _Http = null;
                OnError(SocketError.AddressAlreadyInUse);
                return false;
            }
            OnStarted();
            return true;
        }

        public bool Stop()
        {
            if (!IsStarted) return false;
            _Http.Stop();
            _Http = null;
            return true;
        }

        /// <summary>
        /// Sends the text to every connected session.
        /// </summary>
        public bool MulticastText(string text)
        {
            if (!IsStarted) return false;
            _Http.WebSocketServices.Broadcast(text);
            return true;
        }

        protected virtual TcpSession CreateSession() { return new WsSession(this); }

        protected virtual void OnStarting() { }

        protected virtual void OnStarted() { }

        protected virtual void OnError(SocketError error) { }

        internal TcpSession NewSession() { return CreateSession(); }

        internal void Log(string message)
        {
            logHandler?.Invoke(message);
        }

        private void ServeStaticContent(object sender, HttpRequestEventArgs e)
        {
            string path = e.Request.Url.AbsolutePath;
            byte[] contents = null;
            if (path.StartsWith(_StaticPath) || path + "/" == _StaticPath)
            {
                string file = "/" + (path.Length > _StaticPath.Length ? path.Substring(_StaticPath.Length) : "");
                if (file.EndsWith("/")) file += "index.html";
                try
                {
                    e.TryReadFile(file, out contents);
                }
                catch (ArgumentException)
                {
                    contents = null;
                }
            }
            if (contents == null)
            {
                e.Response.StatusCode = 404;
                e.Response.Close();
                return;
            }
            e.Response.ContentType = ContentType(path);
            e.Response.ContentLength64 = contents.Length;
            e.Response.OutputStream.Write(contents, 0, contents.Length);
            e.Response.Close();
        }

        private static string ContentType(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case "": 
                case ".htm":
                case ".html": return "text/html; charset=utf-8";
                case ".css": return "text/css; charset=utf-8";
                case ".js": return "application/javascript; charset=utf-8";
                case ".json": return "application/json; charset=utf-8";
                case ".txt": return "text/plain; charset=utf-8";
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".svg": return "image/svg+xml";
                case ".ico": return "image/x-icon";
                default: return "application/octet-stream";
            }
        }
    }
}
