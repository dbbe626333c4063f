namespace Panorama.ViewModels
{
    /// <summary>
    /// Stand-in for the membership state of the signed-in account: unpaid, no noble rank.
    /// </summary>
    internal static class SysUserInfo
    {
        public static bool Noble => false;

        public static bool IsBusinessInterim => false;

        public static string SystemHash => null;
    }

    /// <summary>
    /// Stand-in for the noble-rank lookup: every account reads rank 0 (none).
    /// </summary>
    internal static class NobleHelper
    {
        public static int GetNobleType(object value)
        {
            return 0;
        }
    }

    /// <summary>
    /// Names of the services the share dialog invokes through GlobalInfo.Service.
    /// </summary>
    internal static class MessKeys
    {
        public const string DisplayProductRechargeListView = nameof(DisplayProductRechargeListView);
    }
}

namespace Panorama.ViewModels
{
    /// <summary>
    /// Stand-in for the VIP state of the signed-in account: not VIP.
    /// </summary>
    internal static class LoginInformations
    {
        public static bool IsVip => false;
    }
}
