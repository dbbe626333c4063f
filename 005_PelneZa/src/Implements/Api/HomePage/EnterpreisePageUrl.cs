/*
 * Holds three static endpoint addresses, each made by joining ApiAddress.Main with a path under
 * api.php/common.get.
 */
namespace PelneZa.Implements.Api.HomePage
{
    public class EnterpreisePageUrl
    {
        public static string search_res_list = Url.Combine(ApiAddress.Main, "api.php/common.get/search_res_list");
        public static string keySearchDownload = Url.Combine(ApiAddress.Main, "api.php/common.get/keySearchDownload");
        public static string searchDownload = Url.Combine(ApiAddress.Main, "api.php/common.get/searchDownload");
    }
}
