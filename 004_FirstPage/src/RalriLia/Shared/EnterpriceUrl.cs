/*
 * Builds three endpoint URLs into static fields, each computed once when the type is first
 * initialized.
 */
namespace RalriLia.Shared
{
    public class EnterpriceUrl
    {
        public static string EnterpriceAllMemberUrl = Config.ApiAddress.GetUrl(Config.Api.Enterprice, Config.ApiBase.Asp3P);

        /// <summary>
        /// Later changes to Config.ApiAddress.EnterpriceUrl do not alter these already built
        /// strings.
        /// </summary>
        public static string SyncDataUrl = $"{Config.ApiAddress.EnterpriceUrl}/data";

        public static string SyncDataFinishUrl = $"{Config.ApiAddress.EnterpriceUrl}/finish";
    }
}
