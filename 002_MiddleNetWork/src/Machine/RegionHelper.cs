using System.Collections.Generic;
using System.Linq;
using MiddleNetWork.Tools;
using MiddleNetWork.Util;

namespace MiddleNetWork.Machine
{
    /// <summary>
    /// 区域信息：可用的 DNS 服务器及其归属地
    /// </summary>
    public class RegionInfo
    {
        public List<AliIpPool> DnsServerAttributionList { get; set; } = new List<AliIpPool>();
    }

    public static class RegionHelper
    {
        public static RegionInfo GetRegionInfo()
        {
            return new RegionInfo() { DnsServerAttributionList = TcpInfoHttpHelper.GetGlobalAliIps().Result.ToList() };
        }
    }
}
