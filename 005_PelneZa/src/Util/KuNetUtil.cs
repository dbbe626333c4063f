using System.Linq;
using System.Net.NetworkInformation;

namespace PelneZa.Util
{
    public static class KuNetUtil
    {
        /// <summary>
        /// 第一块在用网卡的 MAC 地址（如 "00-1A-2B-3C-4D-5E"），没有时为空串
        /// </summary>
        public static string GetMac()
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .FirstOrDefault();
            var bytes = nic?.GetPhysicalAddress().GetAddressBytes();
            return bytes == null ? "" : string.Join("-", bytes.Select(b => b.ToString("X2")));
        }
    }
}
