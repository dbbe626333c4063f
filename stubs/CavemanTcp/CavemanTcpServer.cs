// Stand-in for CavemanTcp's server (not served): accepts TCP clients (optionally over SSL), names each by
// "ip:port", raises ClientConnected/ClientDisconnected and hands out the client's stream.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace CavemanTcp
{
    public class CavemanTcpServer : IDisposable
    {
        public event EventHandler<ClientConnectedEventArgs> ClientConnected;
        public event EventHandler<ClientDisconnectedEventArgs> ClientDisconnected;

        private readonly TcpListener _Listener;
        private readonly X509Certificate2 _Certificate;
        private readonly ConcurrentDictionary<string, Client> _Clients = new ConcurrentDictionary<string, Client>();

        public CavemanTcpServer(string listenerIp, int port, bool ssl, string pfxCertFilename, string pfxPassword)
        {
            IPAddress address;
            if (String.IsNullOrEmpty(listenerIp) || listenerIp == "*" || listenerIp == "+") address = IPAddress.Any;
            else if (listenerIp == "localhost") address = IPAddress.Loopback;
            else if (!IPAddress.TryParse(listenerIp, out address)) address = Dns.GetHostAddresses(listenerIp)[0];
            _Listener = new TcpListener(address, port);
            if (ssl) _Certificate = new X509Certificate2(pfxCertFilename, pfxPassword);
        }

        public bool IsListening { get; private set; }

        public IEnumerable<string> Clients { get { return _Clients.Keys; } }

        public void Start()
        {
            _Listener.Start();
            IsListening = true;
            Task.Run(AcceptClients);
        }

        public Stream GetStream(string ipPort)
        {
            Client client;
            return _Clients.TryGetValue(ipPort, out client) ? client.Stream : null;
        }

        public void DisconnectClient(string ipPort)
        {
            Client client;
            if (!_Clients.TryRemove(ipPort, out client)) return;
            client.Stream.Dispose();
            client.Tcp.Close();
            ClientDisconnected?.Invoke(this, new ClientDisconnectedEventArgs(ipPort));
        }

        public void Dispose()
        {
            IsListening = false;
            _Listener.Stop();
            foreach (string ipPort in _Clients.Keys) DisconnectClient(ipPort);
        }

        private async Task AcceptClients()
        {
            while (IsListening)
            {
                TcpClient tcp;
                try
                {
                    tcp = await _Listener.AcceptTcpClientAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    if (IsListening) continue;
                    return;
                }
                Task.Run(() => AddClient(tcp));
            }
        }

        private void AddClient(TcpClient tcp)
        {
            string ipPort = tcp.Client.RemoteEndPoint.ToString();
            Stream stream = tcp.GetStream();
            if (_Certificate != null)
            {
                SslStream ssl = new SslStream(stream, false);
                try
                {
                    ssl.AuthenticateAsServer(_Certificate);
                }
                catch (Exception)
                {
                    tcp.Close();
                    return;
                }
                stream = ssl;
            }
            _Clients[ipPort] = new Client { Tcp = tcp, Stream = stream };
            ClientConnected?.Invoke(this, new ClientConnectedEventArgs(ipPort));
        }

        private class Client
        {
            public TcpClient Tcp;
            public Stream Stream;
        }
    }

    public class ClientConnectedEventArgs : EventArgs
    {
        public ClientConnectedEventArgs(string ipPort) { IpPort = ipPort; }
        public string IpPort { get; }
    }

    public class ClientDisconnectedEventArgs : EventArgs
    {
        public ClientDisconnectedEventArgs(string ipPort) { IpPort = ipPort; }
        public string IpPort { get; }
    }
}
