using PelneZa;

using LocalManagement.Interfaces;
using LocalManagement.Models;

namespace LocalManagement.Apis.MyAdd
{
    /// <summary>
    /// MyAddApi
    /// </summary>
    public abstract class MyAddApi
    {
        /// <summary>
        /// 获取MyAddApi
        /// </summary>
        /// <returns></returns>
        public static IMyAddApi GetMyAddApi() => LykApi.GetApi<IMyAddApi,
            PersonalMyAddApi, EnterpriseMyAddApi,
            OfflinePersonalMyAddApi, OfflineEnterpriseMyAddApi>();
    }
}
