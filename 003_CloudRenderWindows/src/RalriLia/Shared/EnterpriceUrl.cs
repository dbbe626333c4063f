/*
 * Static addresses on the main API host, each formed once during type initialization by appending
 * a path to PelneZa.ApiAddress.Main.
 */
namespace RalriLia.Shared
{
    public class EnterpriceUrl
    {

        public EnterpriceUrl()
        {
        }

        //企业全员接口生产环境
        public static string EnterpriceAllMemberUrl = PelneZa.ApiAddress.Main + "api/enterprice/getEnterpriceMemberInfo";

        public static string SyncDataUrl = PelneZa.ApiAddress.Main + "api/ucCenter/uploadUserData";

        public static string SyncDataFinishUrl = PelneZa.ApiAddress.Main + "api/ucCenter/uploadUserDataFinish";
    }

}
