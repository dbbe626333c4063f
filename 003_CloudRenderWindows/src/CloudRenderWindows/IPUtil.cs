using System.Net.NetworkInformation;

namespace CloudRenderWindows
{
    public static class IPUtil
    {
        /// <summary>
        /// 本机是否联网（地址本身不做检查）
        /// </summary>
        public static bool CheckNetwork(string url)
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
