/*
 * Keeps a static, lock-guarded cache that maps a URL string to a list of server records, each
 * holding an IP, a creation time and a delay, and hands back the cached IPs in order. A static
 * constructor creates the empty cache and a fixed list of three host names before any member is
 * used. GetDelayTime measures TCP connect latency to one IP and port, averaged over three
 * attempts, and GetNowTicks reads the local clock in ticks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace MImageWaterfallView.Tools
{
    public abstract class DnsManager
    {
        static DnsManager()
        {
            _urlIpDictionary = new Dictionary<string, List<TcpServerFettle>>();
            _hostList = new[] {"texab.nikke-kr.com", "img.nikke-kr.com", "huxu3.nikke-kr.com"};
        }

        /// <summary>
        ///     获取指定IP的延迟时间
        /// </summary>
        /// <returns>延迟时间</returns>
        private static long GetDelayTime(object ip, int port)
        {
            long totalDelay = 0;
            for (var i = 0; i < 3; i++)
            {
                // Each attempt starts at a 9999 ms penalty that stays if the connect fails; for
                // example, connects of 30 and 30 plus one failure average to (30+30+9999)/3 =
                // 3353.
                long delay = 9999;
                var stopwatch = Stopwatch.StartNew();
                var client = (TcpClient) null;
                // The IP is cast to string and parsed outside the try, so a non-string or
                // malformed value throws to the caller instead of counting as a failed attempt.
                var endPoint = new IPEndPoint(IPAddress.Parse((string) ip), port);
                try
                {
                    client = new TcpClient();
                    client.Connect(endPoint);
                    stopwatch.Stop();
                    delay = stopwatch.ElapsedMilliseconds;
                }
                catch (Exception)
                {
                    //忽略这次的错误
                }
                finally
                {
                    stopwatch.Stop();
                    if (client != null)
                    {
                        client.Close();
                    }
                }

                totalDelay += delay;
            }

            // Integer division truncates, so totals of 10, 10 and 11 give 10.
            return totalDelay / 3;
        }

        /// <summary>
        ///     获取当前时间的ticks
        /// </summary>
        /// <returns>当前时间的ticks</returns>
        private static double GetNowTicks()
        {
            var now = DateTime.Now;
            // Ticks are 100-nanosecond units of local time, widened to double.
            return now.Ticks;
        }

        /// <summary>
        ///     根据URL获取DNS缓存的IP列表
        /// </summary>
        /// <param name="url"></param>
        /// <returns>没有缓存时返回一个空字符串</returns>
        public static IEnumerable<string> GetIpByUrl(string url)
        {
            // Because this is an iterator, the lock and cache lookup run only when enumeration
            // starts, not when the method is called.
            List<TcpServerFettle> ipList = null;
            // Locks on the dictionary itself, so any writer must lock the same object for this
            // read to be consistent.
            lock (_urlIpDictionary)
            {
                //首先检查是否存在缓存
                if (_urlIpDictionary.ContainsKey(url) &&
                    _urlIpDictionary[url] != null)
                {
                    //进行一份缓存Copy,避免对象改变
                    ipList = _urlIpDictionary[url].ToList();
                }
            }

            //没有缓存就返回空字符串
            if (ipList == null)
            {
                // A URL with no cached list yields exactly one empty string rather than an empty
                // sequence, so callers must check for it.
                yield return string.Empty;
                yield break;
            }

            //按顺序逐个返回ip
            for (var i = 0; i < ipList.Count; i++)
            {
                var ip = ipList[i].Ip;
                yield return ip;
            }
        }

        private static readonly string[] _hostList;
        private static Dictionary<string, List<TcpServerFettle>> _urlIpDictionary;
    }

    /// <summary>
    /// Plain mutable record for one server entry in the cache.
    /// </summary>
    public class TcpServerFettle
    {
        /// <summary>
        ///     创建时间
        /// </summary>
        private DateTime _createTime;

        /// <summary>
        ///     创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get => _createTime;
            set => _createTime = value;
        }

        /// <summary>
        ///     服务器IP
        /// </summary>
        private string _ip;

        /// <summary>
        ///     服务器IP
        /// </summary>
        public string Ip
        {
            get => _ip;
            set => _ip = value;
        }

        private long _delayTime;

        /// <summary>
        ///     延迟时间
        /// </summary>
        public long DelayTime
        {
            get => _delayTime;
            set => _delayTime = value;
        }
    }
}
