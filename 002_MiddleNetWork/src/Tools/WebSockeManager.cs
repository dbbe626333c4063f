/*
 * Keeps a WebSocketSharp client connected to one URI and passes each received text message to
 * OnReceived subscribers. Start sets the keep-alive flag and schedules a connect after a
 * one-second delay. SetMiddilConnect detaches and closes any previous socket, then builds a new
 * one and connects. A close, an error, or the end of the 15-second liveness loop each ask
 * TryClaimReconnect for a reconnect, which lets one request through per socket instance. Dispose
 * clears the flag, so pending attempts stop after their delay, and closes the current socket.
 */
using System;
using System.Threading.Tasks;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace MiddleNetWork.Tools
{
    public class WebSockeManager : IDisposable
    {
        public event Action<string> OnReceived;
        private WebSocket _webSocket;
        private string _host;
        private string _path;
        private int _port;
        private Uri _uri;
        /// <summary>
        /// Set by Start and cleared by Dispose; it is checked after each reconnect delay and on
        /// every pass of the liveness loop.
        /// </summary>
        private bool _needLive;
        private readonly object _reconnectLock = new object();
        /// <summary>
        /// The socket instance that already has a reconnect scheduled, compared by reference.
        /// </summary>
        private object _reconnectClaimed;

        public WebSockeManager(Uri uri)
        {
            if (string.IsNullOrEmpty(uri.AbsolutePath) || uri.AbsolutePath == "/")
            {
                uri = new Uri(uri, "/WebSocketManager");
            }
            this._uri = uri;
            this._host = uri.Host;
            this._path = uri.AbsolutePath;
            this._port = uri.Port;
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            _needLive = true;
            _ = ConnectWebsocketServiceAsync();
        }

        public void SendMessage(string msg)
        {
            // Uses whichever socket the latest connect attempt created; _webSocket stays null
            // until the delayed connect after Start has run.
            _webSocket.Send(msg);
        }

        private void WebSocket_OnClose(object sender, CloseEventArgs e)
        {
            if (TryClaimReconnect(sender))
                _ = ConnectWebsocketServiceAsync();
        }

        /// <summary>
        /// Returns true only for the current socket and only once per instance, so a close, an
        /// error and a liveness exit on one socket schedule a single reconnect, and events from a
        /// replaced socket are ignored; the lock makes the check and the claim one step across
        /// event threads.
        /// </summary>
        private bool TryClaimReconnect(object socket)
        {
            lock (_reconnectLock)
            {
                if (socket == null || !ReferenceEquals(socket, _webSocket) || ReferenceEquals(socket, _reconnectClaimed))
                    return false;
                _reconnectClaimed = socket;
                return true;
            }
        }

        private void WebSocket_OnMessage(object sender, MessageEventArgs e)
        {
            Console.WriteLine(e.Data);
            this.OnReceived?.Invoke(e.Data);
        }

        private void WebSocket_OnError(object sender, ErrorEventArgs e)
        {
            Console.WriteLine(e.Message);

            if (TryClaimReconnect(sender))
                _ = ConnectWebsocketServiceAsync();
        }

        private void _webSocket_OnOpen(object sender, EventArgs e)
        {
            Console.WriteLine("WebSocket Connected");
            // Starts a liveness loop bound to the socket that just opened.
            _ = _LiveDetection();
        }

        public void Dispose()
        {
            _needLive = false;
            this._webSocket?.Close();
        }

        /// <summary>
        /// 活跃性检测预留
        /// </summary>
        /// <returns></returns>
        private async Task _LiveDetection()
        {
            // The socket is captured so the loop ends once it is replaced, leaves the Open state
            // or Dispose runs; a replaced socket then fails the claim and no second reconnect
            // starts.
            var socket = _webSocket;
            while (_needLive && socket != null && ReferenceEquals(socket, _webSocket) && socket.ReadyState == WebSocketState.Open)
            {
                await Task.Delay(1000 * 15);
            }
            if (TryClaimReconnect(socket))
                await ConnectWebsocketServiceAsync();
        }
        /// <summary>
        /// 连接websocket服务 支持失联重连
        /// </summary>
        /// <returns></returns>
        private async Task ConnectWebsocketServiceAsync()
        {
            // The delay spaces out repeated attempts, and the flag check after it lets Dispose
            // cancel a reconnect that is already waiting.
            await Task.Delay(1000);
            if (!_needLive)
                return;
            SetMiddilConnect();
        }

        private void SetMiddilConnect()
        {
            Uri uri = new UriBuilder(_uri.Scheme, _host, _port, _path).Uri;
            Console.WriteLine("try connect to->" + uri.ToString());
            if (_webSocket != null)
            {
                // Handlers come off before Close so that closing the old socket does not reach
                // WebSocket_OnClose and schedule another reconnect.
                _webSocket.OnClose -= WebSocket_OnClose;
                _webSocket.OnMessage -= WebSocket_OnMessage;
                _webSocket.OnError -= WebSocket_OnError;
                _webSocket.OnOpen -= _webSocket_OnOpen;
                _webSocket.Close();
            }
            _webSocket = null;
            // Secure URIs are limited to TLS 1.2.
            if (uri.ToString().IndexOf("wss:") > -1)
            {
                _webSocket = new WebSocket(uri.ToString());
                _webSocket.SslConfiguration.EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls12;
            }
            else
            {
                _webSocket = new WebSocket(uri.ToString());
            }
            _webSocket.Log.Level = LogLevel.Error;
            // Library log output is discarded; errors still reach WebSocket_OnError.
            _webSocket.Log.Output = (a, s) =>
            {
                //do nothing
            };
            _webSocket.WaitTime = TimeSpan.FromSeconds(5);
            _webSocket.OnClose += WebSocket_OnClose;
            _webSocket.OnMessage += WebSocket_OnMessage;
            _webSocket.OnError += WebSocket_OnError;
            _webSocket.OnOpen += _webSocket_OnOpen;
            // Connect is the synchronous WebSocketSharp call, so it runs on the thread that
            // reached SetMiddilConnect.
            _webSocket.Connect();
        }

    }
}
