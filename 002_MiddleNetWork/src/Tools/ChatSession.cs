using System.Net.Sockets;
using System.Text;
using NetCoreServer;

namespace MiddleNetWork.Tools
{
    public class ChatSession : WsSession
    {
        public ChatSession(WsServer server) : base(server) {}

        public override void OnWsConnected(HttpRequest request)
        {
            KuSocketServer ddddd = (KuSocketServer)this.Server;
            if (ddddd != null)
            {
                ddddd.NewClientConnected(this.Id);
            }

        }

        public override void OnWsDisconnected()
        {
            KuSocketServer ddddd = (KuSocketServer)this.Server;
            if (ddddd != null)
            {
                ddddd.ClientClose(this.Id);
            }
        }

        public override void OnWsPong(byte[] buffer, long offset, long size)
        {
        }

        public override void OnWsPing(byte[] buffer, long offset, long size)
        {
        }

        public override void OnWsReceived(byte[] buffer, long offset, long size)
        {
            var message = Encoding.UTF8.GetString(buffer, (int)offset, (int)size);

            KuSocketServer ddddd = (KuSocketServer)this.Server;
            if (ddddd != null)
            {
                ddddd.ClientNewMessage(this.Id, message);
            }
        }

        protected override void OnError(SocketError error)
        {
        }
    }
}
