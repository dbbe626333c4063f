// Stand-in for NetCoreServer's sessions (not served): TcpSession and WsSession, one per WebSocket connection,
// fed by WebSocketSharp through WsBehavior.
using System;
using System.Net;
using System.Net.Sockets;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace NetCoreServer
{
    public class TcpSession
    {
        public Guid Id { get; } = Guid.NewGuid();

        public SessionSocket Socket { get; internal set; }

        protected virtual void OnError(SocketError error) { }

        internal void RaiseError(SocketError error) { OnError(error); }
    }

    public class WsSession : TcpSession
    {
        private WsBehavior _Behavior;

        public WsSession(WsServer server)
        {
            Server = server;
        }

        public WsServer Server { get; }

        public virtual void OnWsConnected(HttpRequest request) { }

        public virtual void OnWsDisconnected() { }

        public virtual void OnWsPing(byte[] buffer, long offset, long size) { }

        public virtual void OnWsPong(byte[] buffer, long offset, long size) { }

        public virtual void OnWsReceived(byte[] buffer, long offset, long size) { }

        /// <summary>
        /// WebSocketSharp answers every ping with a pong of the same payload itself, so there is nothing
        /// left to send here.
        /// </summary>
        public bool SendWsPong(byte[] buffer, long offset, long size)
        {
            return _Behavior != null;
        }

        internal void Attach(WsBehavior behavior)
        {
            _Behavior = behavior;
        }
    }

    /// <summary>
    /// The socket side of a session; only its remote end point is known.
    /// </summary>
    public class SessionSocket
    {
        internal SessionSocket(EndPoint remoteEndPoint)
        {
            RemoteEndPoint = remoteEndPoint;
        }

        public EndPoint RemoteEndPoint { get; }
    }

    /// <summary>
    /// The WebSocket handshake request.
    /// </summary>
    public class HttpRequest
    {
    }

    internal class WsBehavior : WebSocketBehavior
    {
        private readonly WsServer _Server;
        private WsSession _Session;

        public WsBehavior(WsServer server)
        {
            _Server = server;
            EmitOnPing = true;
        }

        protected override void OnOpen()
        {
            _Session = (WsSession)_Server.NewSession();
            _Session.Socket = new SessionSocket(Context.UserEndPoint);
            _Session.Attach(this);
            _Server.Log("WebSocket session " + _Session.Id + " connected from " + Context.UserEndPoint);
            _Session.OnWsConnected(new HttpRequest());
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            byte[] data = e.RawData ?? new byte[0];
            if (e.IsPing) _Session.OnWsPing(data, 0, data.Length);
            else _Session.OnWsReceived(data, 0, data.Length);
        }

        protected override void OnClose(CloseEventArgs e)
        {
            _Server.Log("WebSocket session " + _Session.Id + " disconnected");
            _Session.OnWsDisconnected();
        }

        protected override void OnError(ErrorEventArgs e)
        {
            _Server.Log("WebSocket session " + _Session.Id + " error: " + e.Message);
            _Session.RaiseError(SocketError.SocketError);
        }
    }
}
