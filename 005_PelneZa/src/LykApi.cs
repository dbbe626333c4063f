/*
 * Hands out the program's API objects from static methods, choosing personal or enterprise
 * implementations by GlobalInfo.IsEnterprise where a method checks it. Most methods build a new
 * object on each call, while the personal home-page API and the local database are shared. GetApi
 * picks among four types by the current user's UseApi setting and keeps the object it builds in
 * the default case for later Auto requests.
 */
using System;
using Utils;

using PelneZa.Implements.Api.Update;
using Newtonsoft.Json;
using PelneZa.Implements.Api.Static;
using PelneZa.Implements.Api.DynamicMessage;
using PelneZa.Implements.Api.GeneralApi;

namespace PelneZa
{
    //LiuYunKu Web Api

    public abstract class LykApi
    {
        #region 接口地址
        /// <summary>
        /// Set only by GetApi's default case and read by its Auto case.
        /// </summary>
        private static LykApi instance;


        //寻找下载api
        public static DownloadApiBase GetDownloadApi()
        {
            return new PersonalDownloadApi();
        }
        public static PageApiBase GetHomePageApi()
        {
            // Enterprise mode gets a new page API on each call; personal mode shares one cached
            // instance.
            return GlobalInfo.IsEnterprise ? new EnterpreisePageApi() : PersonPageApi.CachedInstance;
        }

        public static SqlliteDB GetSqlLiteDBApi()
        {
            // Nothing else opens the local resource database: it is opened, and its tables made, on first use.
            if (SqlliteDB.Instance == null)
            {
                // The database file lives in this folder, so the folder must exist first; an
                // existing folder is left as is.
                System.IO.Directory.CreateDirectory(GlobalInfo.DataPath);
                var db = new EnterpriseSqlDB { dbPath = System.IO.Path.Combine(GlobalInfo.DataPath, "LLRes.db") };
                // Made on a pool thread: the first callers are on the UI thread, where InitTable's continuation would wait for the blocked thread.
                System.Threading.Tasks.Task.Run(() => db.InitTable()).Wait();
                // Published only after the tables are made, so later calls return it without
                // repeating the setup.
                SqlliteDB.Instance = db;
            }
            return SqlliteDB.Instance;
        }

        public static IUserManagerApi GetUserApi()
        {
            return new PersonalUserApi();
        }

        public static IUpdate GetUpdateApi()
        {
            return new Update();
        }
        public static StaticResourceApi GetStaticResourceApi()
        {
            return new StaticResourceApi();
        }

        public static IDynamicApi GetDynamicApi()
        {
            return new PersonalDynamicApi();
        }
        public static IGeneral GetGeneralApi()
        {
            return GlobalInfo.IsEnterprise ? new EnterpriseGeneral() : new PersonalGeneral();
        }
        #endregion

        #region 用户设置相关
        public static string GetUserToken() {
            return GlobalInfo.UserToken;
        }

        #endregion

        #region 内部辅助方法
        public static TR GetApi<TR,T1,T2,T3,T4>() where T1: TR where T2:TR where T3:TR where T4:TR
        {
            var user = LykApi.GetUserApi().GetLykUser();
            switch ((ApiAddress.ApiType)user.UseApi)
            {

                case ApiAddress.ApiType.Auto:
                    // Until some call has reached the default case, or when the stored object is
                    // not a TR, Auto yields default(TR), which is null for reference types.
                    return instance is TR ? (TR)(object)instance : default(TR);
                case ApiAddress.ApiType.ShJt11:
                    return Activator.CreateInstance<T1>();
                case ApiAddress.ApiType.Wss:
                    return Activator.CreateInstance<T2>();
                case ApiAddress.ApiType.SelfDefine:
                    return Activator.CreateInstance<T3>();
                default:
                    instance = new OnlineApi();
                    return (TR)(object)instance;
            }
        }
        #endregion
    }
}
