using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace KuWebHelper
{
    /// <summary>
    /// 后台服务的 TCP 客户端：发送 UTF-8 文本，每次收到的文本经 OnMessageHandle 交出，连接状态经 OnClientStatusHandle 交出
    /// </summary>
    public class DiyiEthernetClient : IDisposable
    {
        public static DiyiEthernetClient client = new DiyiEthernetClient();

        public event Action<string, bool, RequestMessage> OnMessageHandle;

        public event Action<string, int, string> OnClientStatusHandle;

        /// <summary>
        /// 连接状态
        /// </summary>
        public SocketConnectStatus where { get; private set; } = SocketConnectStatus.DisConnect;

        private TcpClient _tcp;

        public bool ClientConnect(string ip, int port)
        {
            TcpClient tcp = new TcpClient();
            try
            {
                tcp.Connect(ip, port);
            }
            catch (Exception ex)
            {
                tcp.Close();
                where = SocketConnectStatus.DisConnect;
                OnClientStatusHandle?.Invoke("连接失败", (int)where, ex.Message);
                return false;
            }
            _tcp = tcp;
            where = SocketConnectStatus.Connect;
            OnClientStatusHandle?.Invoke("连接成功", (int)where, ip + ":" + port);
            new Thread(Receive) { IsBackground = true }.Start(tcp);
            return true;
        }

        public bool ClientSendMessage(string message)
        {
            TcpClient tcp = _tcp;
            if (tcp == null) return false;
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(message);
                tcp.GetStream().Write(data, 0, data.Length);
                return true;
            }
            catch (Exception ex)
            {
                Closed(tcp, ex.Message);
                return false;
            }
        }

        public void Dispose()
        {
            TcpClient tcp = _tcp;
            _tcp = null;
            where = SocketConnectStatus.DisConnect;
            tcp?.Close();
        }

        private void Receive(object state)
        {
            TcpClient tcp = (TcpClient)state;
            Decoder decoder = Encoding.UTF8.GetDecoder();
            byte[] buffer = new byte[65536];
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            string reason = "连接已关闭";
            try
            {
                int read;
                while ((read = tcp.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    int count = decoder.GetChars(buffer, 0, read, chars, 0);
                    if (count > 0) OnMessageHandle?.Invoke(new string(chars, 0, count), true, null);
                }
            }
            catch (Exception ex)
            {
                reason = ex.Message;
            }
            Closed(tcp, reason);
        }

        private void Closed(TcpClient tcp, string reason)
        {
            if (Interlocked.CompareExchange(ref _tcp, null, tcp) != tcp) return;
            tcp.Close();
            where = SocketConnectStatus.DisConnect;
            OnClientStatusHandle?.Invoke("连接断开", (int)where, reason);
        }
    }
}
