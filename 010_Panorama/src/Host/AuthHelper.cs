namespace Panorama.ViewModels
{
    /// <summary>
    /// Stand-in for the licence of the signed-in account: no licence key is issued here.
    /// </summary>
    internal static class AuthHelper
    {
        public static LicenseInfo License { get; } = new LicenseInfo();

        internal class LicenseInfo
        {
            public string LiceseKey => null;
        }
    }
}
