// Stand-in for the online location lookup GetGoogleEndpointAttribution (not in the tree): it asks no server and
// answers with this machine's own region, as GetEndpointAttribution gives it.
using System.Threading.Tasks;

namespace MiddleNetWork.Machine
{
    /// <summary>
    /// 本机归属地
    /// </summary>
    public static class AttributionHelper
    {
        /// <summary>
        /// 本机的区域（取自系统区域设置）：本地名、显示名、英文名、两位码、三位码、区域名
        /// </summary>
        public static string[] GetEndpointAttribution()
        {
            System.Globalization.RegionInfo region = System.Globalization.RegionInfo.CurrentRegion;
            return new[] { region.NativeName, region.DisplayName, region.EnglishName, region.TwoLetterISORegionName, region.ThreeLetterISORegionName, region.Name };
        }

        /// <summary>
        /// Stand-in for an online location lookup that is not in the tree: answers with this machine's own
        /// region, as GetEndpointAttribution gives it.
        /// </summary>
        public static Task<string> GetGoogleEndpointAttribution()
        {
            return Task.FromResult(string.Join(",", GetEndpointAttribution()));
        }
    }
}
