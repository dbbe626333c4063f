using System;
using System.Net;
using System.Net.Sockets;
using KuWebHelper;
using NetCoreServer;

namespace MiddleNetWork.Tools
{
    public partial class KuSocketServer : WsServer
    {
        public KuSocketServer(IPAddress address, int port) : base(address, port)
        {
            logHandler += OnLog;
        }

        private void OnLog(string message)
        {
            LogHelper.Info(message);
        }

        public void Dispose()
        {
            Stop();
            client.Dispose();
        }

        protected override TcpSession CreateSession() { return new ChatSession(this);}

        protected override void OnError(SocketError error)
        {
            Console.WriteLine($"Chat WebSocket server caught an error with code {error}");
        }
        #region OnStarted/Stop
          
        protected override void OnStarted()
        {
            LogHelper.Info("OnStarted");

                DiyiEthernetClient.client.OnMessageHandle += OnServerMessage;
                DiyiEthernetClient.client.OnClientStatusHandle += OnClientStatus;

                DiyiEthernetClient.client.ClientConnect(BackendIp, BackendPort);
        }

        private void OnServerMessage(string message, bool success, RequestMessage request)
        {
            try
            {
                LogHelper.Info("返回值：" + message, LogHelper.info);
                MultiCastServer.client.Send(message);
            }
            catch (Exception ex)
            {
                LogHelper.Info(ex.ToString());
            }

        }
        private void OnClientStatus(string message, int status, string detail)
        {

        }
        #endregion

        #region  继续

        public void NewClientConnected(Guid id)
        {
        }

        public void ClientClose(Guid id)
        {
        }

        public void ClientNewMessage(Guid id, string message)
        {
            try
            {
                ForwardToServer(id, message, id.ToString());
            }
            catch (Exception ex)
            {
                LogHelper.Info(ex.ToString());
            }

        }

        private void ForwardToServer(Guid id, string message, string sessionKey)
        {

            try
            {
                LogHelper.Info("发送到服务端：" + message);
                if (DiyiEthernetClient.client.where == SocketConnectStatus.Connect)
                {
                    DiyiEthernetClient.client.ClientSendMessage(message);
                }
                else
                {
                    DiyiEthernetClient.client.Dispose();
                    LogHelper.Info("Client1：" + DiyiEthernetClient.client.ClientConnect(BackendIp, BackendPort));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Info(ex.ToString());
            }

        }

        private void OnClientOpened(Guid id)
        {
        }

        private void SendToMulticast(Guid id, string message)
        {
            try
            {
                LogHelper.Info(message);
                MultiCastServer.client.Send(message);
                LogHelper.Info("发送时间：" + DateTime.Now);
            }
            catch (Exception e)
            {
                LogHelper.Info("发送时间：" + DateTime.Now + e.ToString());
            }

        }
        #endregion
    }
}
