/*
 * Bridges each WebSocket client to its owning server by forwarding connect, message, disconnect
 * and error events as calls keyed by this session's Id. Every forwarding call casts Server to
 * KuSocketServer, so the session only works under that server type. Incoming text is decoded as
 * UTF-8 before being handed on, and pings are answered here without involving the server.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Compression;

using KuWebHelper;
using System.Numerics;
using NetCoreServer;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;

namespace MiddleNetWork.Tools
{
    public class ChatSession : WsSession
    {
        public ChatSession(WsServer server) : base(server) { }

        public override void OnWsConnected(HttpRequest request)
        {

            // Casting RemoteEndPoint to IPEndPoint assumes an IP socket; the address is only
            // logged.
            string sClientIP = ((IPEndPoint)(this.Socket.RemoteEndPoint)).Address.ToString();

            Console.WriteLine($"{nameof(ChatSession)} WebSocket session with Id {this.Id} connected from {sClientIP}.");
            ((KuSocketServer)this.Server).NewClientConnected(this.Id);
        }

        public override void OnWsDisconnected()
        {

            Console.WriteLine($"{nameof(ChatSession)} WebSocket session with Id {this.Id} disconnected.");
            ((KuSocketServer)this.Server).ClientClose(this.Id);

        }



        public override void OnWsPong(byte[] buffer, long offset, long size)
        {
        }

        public override void OnWsPing(byte[] buffer, long offset, long size)
        {
            // Echoes the ping payload back unchanged in the pong.
            SendWsPong(buffer, offset, size);
        }

        public override void OnWsReceived(byte[] buffer, long offset, long size)
        {
            try
            {
                // Decode or handler failures are caught below and logged, so one bad message does
                // not end the session.
                string message = Encoding.UTF8.GetString(buffer, (int)offset, (int)size);
                KuSocketServer server = (KuSocketServer)this.Server;
                server.ClientNewMessage(this.Id, message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Client new message: " + ex);
            }

        }

        protected override void OnError(SocketError error)
        {
            Console.WriteLine($"{nameof(ChatSession)} WebSocket session caught an error with code {error}");
            KuSocketServer server = (KuSocketServer)this.Server;
            // Disconnect and error paths both report ClientClose for this Id.
            server.ClientClose(this.Id);
        }

    }


}
