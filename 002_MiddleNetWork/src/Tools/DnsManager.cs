/*
 * Caches, for each host, a list of measured candidate addresses. On a cache miss, GetIpByUrl
 * starts NewUrlParseNds without waiting for it and yields the bare host. On a hit, it yields the
 * cached addresses, lowest delay first. Every read and write of the dictionary and its lists
 * happens under a lock on ipcache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using MiddleNetWork.Util;

namespace MiddleNetWork.Tools
{
    /// <summary>
    /// 域名解析 
    /// </summary>
    public abstract class DnsManager
    {
        /// <summary>
        /// The key is the host part taken from a URL. Its list starts empty and is filled while
        /// probing runs.
        /// </summary>
        private static Dictionary<string, List<TcpServerFettle>> ipcache = new Dictionary<string, List<TcpServerFettle>>();

        private static readonly string[] domainSuffix = { "aliyuncs.com" };



        /// <summary>
        /// 解析url对应的ip
        /// 如果解析成功，填充ipcache
        /// </summary>
        public static async void NewUrlParseNds(string urlhost)
        {
            var hostPort = await TcpInfoHttpHelper.GetTcpClientByUrl(urlhost).ConfigureAwait(false);
            var tcpHost = hostPort.Item1;
            var tcpPort = hostPort.Item2;
            lock (ipcache)
            {
                if (!ipcache.ContainsKey(tcpHost))
                {
                    // The empty list is added before any probing. A concurrent GetIpByUrl then
                    // counts the host as cached and yields the host name until results arrive.
                    ipcache.Add(tcpHost, new List<TcpServerFettle>());
                }
            }
            var alilist = await TcpInfoHttpHelper.GetGlobalAliIps().ConfigureAwait(false);
            // An exception while probing stops the loop silently. Addresses already added stay in
            // the cache.
            try
            {
                {
                    foreach (var item in alilist)
                    {
                        if (!item.IsTest)
                            continue;
                        lock (ipcache)
                        {
                            if (ipcache[tcpHost].Any(x => x.Ip == item.IP))
                                continue;
                        }
                        // Measured outside the lock: TvciDns makes up to three TCP connects.
                        var ds = new TvciDns(item.IP, tcpHost, tcpPort);
                        lock (ipcache)
                        {
                            // This repeats the check because another call for the same host may
                            // have added this IP while the probe ran outside the lock.
                            if (!ipcache[tcpHost].Any(x => x.Ip == item.IP))
                                ipcache[tcpHost].Add(ds);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        public static IEnumerable<string> GetIpByUrl(string url)
        {
            // This is an iterator, so this blocking call only runs once enumeration begins.
            var hostPort = TcpInfoHttpHelper.GetTcpClientByUrl(url).Result;
            var tcpHost = hostPort.Item1;
            List<TcpServerFettle> cachedList;
            bool cached;
            lock (ipcache)
            {
                cached = ipcache.TryGetValue(tcpHost, out cachedList);
            }
            if (cached)
            {
                List<TcpServerFettle> ipcachelist;
                lock (ipcache)
                {
                    // The list is copied while locked, so yielding holds no lock and concurrent
                    // adds don't disturb it. For example, delays 30 and 10 yield the 10 address
                    // first.
                    ipcachelist = cachedList.OrderBy(x => x.DelayTime).ToList();
                }
                for (int i = 0; i < ipcachelist.Count; i++)
                {
                    yield return ipcachelist[i].Ip;
                }
                // This happens when probing hasn't finished or added nothing.
                if (ipcachelist.Count == 0)
                {
                    yield return tcpHost;
                }
            }
            else
            {
                // The call is not awaited. The host's key appears shortly after, so later calls
                // take the cached branch.
                NewUrlParseNds(url);
                yield return tcpHost;
            }
        }
}
}
