using PelneZa;

using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Apis.Inspiration;
using LocalManagement.Apis.Collect;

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

        /// <summary>
        /// 获取灵感库Api
        /// </summary>
        public static IInspirationApi GetInspirationApi() => new InspirationApi();

        /// <summary>
        /// 获取收藏Api（一个实例）
        /// </summary>
        public static ICollectApi GetCollectApi() => CollectApi.Instance ?? (CollectApi.Instance = new CollectApi());
    }
}
