/*
 * Starts a KuSocketServer on a port taken from the command line or a default, serves the wwwroot
 * folder at the root path, and then keeps the process alive. Startup errors are logged through
 * NLog rather than ending the program. HttpToServer is a plain holder that pairs an integer OpType
 * with an HttpInfo.
 */
using HttpServerLite;
using MiddleNetWork.Tools;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
namespace ConsoleHost
{
    internal class ServerHost
    {
        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [System.Runtime.InteropServices.DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        private extern static bool FreeConsole();

        static void Main(string[] args)
        {
            try
            {

                int port = 6662;
                if (args.Length != 0)
                {
                    // If parsing fails, TryParse sets port to 0 rather than keeping 6662, so an
                    // argument of "abc" gives port 0.
                    int.TryParse(args[0], out port);
                }
                // IPAddress.Any binds every local IPv4 interface.
                KuSocketServer socketServer = new KuSocketServer(IPAddress.Any, port)
                {
                };
                socketServer.AddStaticContent(path: "/", contentPath: "wwwroot");
                Console.WriteLine("MiddleNetWork->WebSocket服务启动成功");
                socketServer.Start();
                Console.WriteLine("<message unavailable>");
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so control still reaches the wait loop below.
                LogManager.GetCurrentClassLogger().Error(ex);
            }
            // Main never returns; this loop keeps the process running whether startup succeeded or
            // failed.
            while (true)
            {
                Thread.Sleep(10);
            }
        }

        private static async Task HandleRequestAsync(object context)
        {
            await Task.CompletedTask;
        }
    }
}
namespace MiddleNetWork.Tools
{
    /// <summary>
    /// OpType starts at 0 and Info at null until they are set, and neither setter checks its value.
    /// </summary>
    public class HttpToServer
    {
        private int _OpType;
        private HttpInfo _Info;
        public int OpType
        {
            get { return _OpType; }
            set { _OpType = value; }
        }

        public HttpInfo Info
        {
            get { return _Info; }
            set { _Info = value; }
        }
    }
}
