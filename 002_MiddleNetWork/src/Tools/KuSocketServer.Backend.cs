using System;
using KuWebHelper;

namespace MiddleNetWork.Tools
{
    public partial class KuSocketServer
    {
        /// <summary>
        /// 后台服务地址；环境变量 MIDDLENETWORK_BACKEND_IP / MIDDLENETWORK_BACKEND_PORT 可改
        /// </summary>
        public static string BackendIp = Environment.GetEnvironmentVariable("MIDDLENETWORK_BACKEND_IP") ?? "10.242.234.235";

        public static int BackendPort = int.Parse(Environment.GetEnvironmentVariable("MIDDLENETWORK_BACKEND_PORT") ?? "880");

        /// <summary>
        /// 后台服务的连接
        /// </summary>
        private DiyiEthernetClient client
        {
            get { return DiyiEthernetClient.client; }
        }

        /// <summary>
        /// 后台返回值经 MultiCastServer 发给本服务的所有 WebSocket 客户端
        /// </summary>
        protected override void OnStarting()
        {
            MultiCastServer.client.Join(MulticastText);
        }
    }
}
