namespace PelneZa
{
    public abstract partial class EnterpriseUrl
    {
        /// <summary>
        /// 企业桌面端接口的地址（<see cref="ApiAddress.Work"/> + 路径）
        /// </summary>
        protected static string desktopAddressUrl(string path) => Url.Combine(ApiAddress.Work, path);
    }

    public abstract partial class UrlDownloadEnterprise
    {
        /// <summary>
        /// 企业桌面端接口的地址（<see cref="ApiAddress.Work"/> + 路径）
        /// </summary>
        protected static string desktopAddressUrl(string path) => Url.Combine(ApiAddress.Work, path);
    }
}
