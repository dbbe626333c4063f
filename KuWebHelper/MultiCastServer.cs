using System;

namespace KuWebHelper
{
    /// <summary>
    /// 把文本发给所有已连接的本地客户端；承载这些客户端的服务在启动时用 Join 接上
    /// </summary>
    public class MultiCastServer
    {
        public static MultiCastServer client = new MultiCastServer();

        private Func<string, bool> _send;

        public void Join(Func<string, bool> send)
        {
            _send = send;
        }

        public bool Send(string message)
        {
            Func<string, bool> send = _send;
            return send != null && send(message);
        }
    }
}
