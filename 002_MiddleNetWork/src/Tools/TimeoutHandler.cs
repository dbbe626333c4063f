using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace MiddleNetWork.Tools
{
    public class TimeoutHandler : WinHttpHandler
    {
        TimeSpan _defaultTimeout = TimeSpan.FromSeconds(10);
        readonly Dictionary<string, List<AliIpPool>> oris = new Dictionary<string, List<AliIpPool>>();
        readonly string[] col1 = "中国,香港,马来西亚,Singapore,United States,Canada,Japan".Split(',');
        readonly string[] col2 = "省,市,区,县,镇,村".Split(',');
        readonly string[] sec = "新华社,文汇报,人民,日报".Split(',');
        private bool disposedValue;

        public TimeSpan DefaultTimeout
        {
            get { return _defaultTimeout; }
            set
            {
                if (value != _defaultTimeout)   //只允许在原超时时间不等于新的时间的时候，重设超时时间 
                {
                    _defaultTimeout = value;
                }
            }
        }

        public TimeoutHandler()
        {
            var regionInfo = MiddleNetWork.Machine.RegionHelper.GetRegionInfo();
            foreach (var ori in regionInfo.DnsServerAttributionList)
            {
                var oriKey = string.Join(",", ori.Locations).Replace("中国,", "");

                if (oris.ContainsKey(oriKey))
                {
                    oris[oriKey].Add(ori);
                }
                else
                {
                    oris.Add(oriKey, new List<AliIpPool>() { ori });
                }
            };
        }

        double GetScore(string m)
        {
            var mInner = m.Replace("︱", "").Replace(" ", "").Replace(",", "");
            if (mInner == "..")
                return 100;
            var col1Score = col1.Count(n => mInner.IndexOf(n) != -1) * 0.1;
            var col2Score = col2.Count(n => mInner.IndexOf(n) != -1) * 0.1;
            var secScore = sec.Count(n => mInner.IndexOf(n) != -1) * 0.01;
            return col1Score + col2Score + secScore;
        }

        string FindMostSimilar(string m, double o)
        {
            return oris.Select(n => new { k = n.Key, s = GetScore(n.Key) }).OrderByDescending(n => n.s).FirstOrDefault(n => n.s < o)?.k;
        }

        async Task<bool> CheckLocation()
        {
            var endPointAddr = MiddleNetWork.Machine.AttributionHelper.GetEndpointAttribution();
            var endPointOri = string.Join(",", endPointAddr);
            var str = await MiddleNetWork.Machine.AttributionHelper.GetGoogleEndpointAttribution();
            var lastAttribution = FindMostSimilar(str, 90);

            return (lastAttribution == endPointOri);
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var lastAttribution = MiddleNetWork.Machine.AttributionHelper.GetEndpointAttribution();
            var endpoints = oris.FirstOrDefault(n => n.Key.IndexOf(lastAttribution[0]) != -1 || n.Key.IndexOf(lastAttribution[1]) != -1 || n.Key.IndexOf(lastAttribution[2]) != -1 || n.Key.IndexOf(lastAttribution[3]) != -1 || n.Key.IndexOf(lastAttribution[4]) != -1 || n.Key.IndexOf(lastAttribution[5]) != -1);

            if (endpoints.Value != null && !endpoints.Value.Any(n => n.IP == request.RequestUri.Host))
            {
                var uri = new Uri("https://" + endpoints.Value.Skip(new Random(DateTime.Now.Second).Next(endpoints.Value.Count)).First().IP + request.RequestUri.AbsolutePath);
#if DEBUG
                Console.WriteLine("最终服务器:" + uri);
#endif
                request.RequestUri = uri;
            }
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
