using System;
using System.Diagnostics;
using System.Net.Sockets;
using MiddleNetWork.Tools;

namespace MiddleNetWork.Util
{
    /// <summary>
    /// 一个服务器 IP 及其延迟：三次 TCP 连接的平均耗时，连不上的一次按 9999 毫秒计
    /// </summary>
    public class TvciDns : TcpServerFettle
    {
        public TvciDns(string ip, string host, int port)
        {
            CreateTime = DateTime.Now;
            Ip = ip;
            long totalDelay = 0;
            for (int i = 0; i < 3; i++)
            {
                long delay = 9999;
                Stopwatch stopwatch = Stopwatch.StartNew();
                TcpClient client = new TcpClient();
                try
                {
                    if (client.ConnectAsync(ip, port).Wait(9999))
                    {
                        delay = stopwatch.ElapsedMilliseconds;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    client.Close();
                }
                totalDelay += delay;
            }
            DelayTime = totalDelay / 3;
        }
    }
}
