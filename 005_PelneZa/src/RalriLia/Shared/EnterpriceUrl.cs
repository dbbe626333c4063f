/*
 * Builds the enterprise-member endpoint addresses by appending route paths to ApiAddress.Main.
 * Each field is computed once, when the class is first initialized.
 */
using PelneZa;

namespace RalriLia.Shared
{
    public class EnterpriceUrl
    {
        /// <summary>
        /// 获取企业会员列表
        /// </summary>
        public static string EnterpriceAllMemberUrl = ApiAddress.Main + "EnterpriseMem/GetEnterpriseMemAll";

        /// <summary>
        /// 批量同步数据
        /// </summary>
        public static string SyncDataUrl = ApiAddress.Main + "EnterpriseMem/SyncData";

        /// <summary>
        /// 批量同步数据完成信息
        /// </summary>
        public static string SyncDataFinishUrl = ApiAddress.Main + "EnterpriseMem/SyncDataFinish";
    }
}
