using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using MiddleNetWork.Tools;
using Newtonsoft.Json;

namespace MiddleNetWork.Util
{
    /// <summary>
    /// 域名对应的 TCP 主机与端口，以及阿里云 IP 池
    /// </summary>
    public static class TcpInfoHttpHelper
    {
        /// <summary>
        /// 阿里云域名解析（返回 GetNDS 格式）的地址；环境变量 MIDDLENETWORK_ALIDNS_URL，未设时 IP 池为空
        /// </summary>
        public static string AliDnsUrl = Environment.GetEnvironmentVariable("MIDDLENETWORK_ALIDNS_URL");

        /// <summary>
        /// url 的主机与端口（未写端口时取协议的默认端口）
        /// </summary>
        public static Task<Tuple<string, int>> GetTcpClientByUrl(string url)
        {
            Uri uri = url.Contains("://") ? new Uri(url) : new Uri("http://" + url);
            return Task.FromResult(Tuple.Create(uri.Host, uri.Port));
        }

        /// <summary>
        /// 阿里云 IP 池：解析结果中每个 IP 一条
        /// </summary>
        public static async Task<IEnumerable<AliIpPool>> GetGlobalAliIps()
        {
            if (string.IsNullOrEmpty(AliDnsUrl))
            {
                return new List<AliIpPool>();
            }
            using (HttpClient http = new HttpClient())
            {
                string json = await http.GetStringAsync(AliDnsUrl).ConfigureAwait(false);
                GetNDS nds = JsonConvert.DeserializeObject<GetNDS>(json);
                if (nds == null || nds.dns == null)
                {
                    return new List<AliIpPool>();
                }
                return nds.dns.Where(x => x.ips != null).SelectMany(x => x.ips).Distinct().Select(ip => new AliIpPool() { IP = ip }).ToList();
            }
        }
    }
}
