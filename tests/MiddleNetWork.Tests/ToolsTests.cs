using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MiddleNetWork.Tools;
using MiddleNetWork.Util;
using WebSocketSharp.Server;
using Xunit;

namespace MiddleNetWork.Tests
{
    public class ToolsTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public class Greeter : WebSocketBehavior
        {
            protected override void OnOpen()
            {
                Send("hello");
            }
        }

        [Fact]
        public void WebSockeManagerConnectsToDefaultPathAndPassesTextOn()
        {
            int port = FreePort();
            var server = new WebSocketServer(IPAddress.Loopback, port);
            server.AddWebSocketService<Greeter>("/WebSocketManager");
            server.Start();
            var received = new TaskCompletionSource<string>();
            var manager = new WebSockeManager(new Uri("ws://127.0.0.1:" + port));
            try
            {
                manager.OnReceived += text => received.TrySetResult(text);
                manager.Start();
                Assert.True(received.Task.Wait(10000));
                Assert.Equal("hello", received.Task.Result);
            }
            finally
            {
                manager.Dispose();
                server.Stop();
            }
        }

        [Fact]
        public void DnsManagerYieldsHostFirstThenPooledIps()
        {
            var target = new TcpListener(IPAddress.Loopback, 0);
            target.Start();
            int port = ((IPEndPoint)target.LocalEndpoint).Port;
            var http = new HttpListener();
            int httpPort = FreePort();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            var serve = Task.Run(() =>
            {
                var ctx = http.GetContext();
                var body = Encoding.UTF8.GetBytes("{\"dns\":[{\"host\":\"oss.example.aliyuncs.com\",\"ips\":[\"127.0.0.1\"]}]}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            TcpInfoHttpHelper.AliDnsUrl = "http://127.0.0.1:" + httpPort + "/resolve";
            try
            {
                string url = "http://oss.example.aliyuncs.com:" + port + "/file";
                Assert.Equal(new[] { "oss.example.aliyuncs.com" }, DnsManager.GetIpByUrl(url).ToArray());
                string[] ips = null;
                for (int i = 0; i < 100; i++)
                {
                    ips = DnsManager.GetIpByUrl(url).ToArray();
                    if (ips[0] == "127.0.0.1") break;
                    Thread.Sleep(100);
                }
                Assert.Equal(new[] { "127.0.0.1" }, ips);
            }
            finally
            {
                http.Stop();
                target.Stop();
            }
        }

        [Fact]
        public void XmlHelperReadsAttributeAndChildValues()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "<root><g id=\"a\"><x>1</x><y>2</y></g></root>");
            Assert.Equal("a", XmlHelper.XmlReadNodeAttributeValue(file, "/root/g", "id"));
            Assert.Equal(new[] { "a 1", "a 2" }, new XmlHelper().ReadAllChildallValue("g", file));
            Assert.Null(new XmlHelper().ReadAllChild("g", file + ".none"));
        }

        [Fact]
        public void XmlHelperCreatesInsertsUpdatesAndDeletesNodesInTheFile()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            var xml = new XmlHelper();
            Assert.True(xml.CreateXmlDocument(file, "root", "utf-8"));
            Assert.True(xml.InsertNode(file, "g", true, "/root",
                new System.Collections.Hashtable { { "id", "a" } }, new System.Collections.Hashtable { { "x", "1" } }));
            Assert.Equal("a", XmlHelper.XmlReadNodeAttributeValue(file, "/root/g", "id"));
            Assert.Equal("<x>1</x>", XmlHelper.GetNodeInfoByNodeName(file, "/root/g"));

            Assert.True(xml.UpdateNode(file, "/root",
                new System.Collections.Hashtable { { "id", "b" } }, new System.Collections.Hashtable { { "x", "2" } }));
            Assert.Equal("b", XmlHelper.XmlReadNodeAttributeValue(file, "/root/g", "id"));
            Assert.Equal("<x>2</x>", XmlHelper.GetNodeInfoByNodeName(file, "/root/g"));

            Assert.True(xml.DeleteNodes(file, "/root"));
            Assert.Equal("", XmlHelper.GetNodeInfoByNodeName(file, "/root"));
            Assert.False(xml.DeleteNodes(file, "/none"));
            File.Delete(file);
        }
    }
}
