namespace PelneZa
{
    public abstract partial class EnterpriseUrl
    {
        /// <summary>
        ///     企业信息
        /// </summary>
        public static  string UserCompany => desktopAddressUrl("/apiV5/Company/GetUserCompany");
        /// <summary>
        /// 企业网盘多分组  获取
        /// </summary>
        public static string GetNasGroup;
        /// <summary>
        /// 企业网盘多分组  编辑
        /// </summary>
        public static string EditNasGroup;
        /// <summary>
        /// 企业用户权限
        /// </summary>
        public static string Permission;
        /// <summary>
        /// 企业视绎列表
        /// </summary>
        public static string CompanyAsset => desktopAddressUrl("/apiV3/Company/GetAsset");
    }
}
