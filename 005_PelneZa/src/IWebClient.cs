using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelneZa
{
    public interface IWebClient : ISingleton, IDisposable
    {
        #region 基础方法

        DateTime OpenTime { get; }

        int BootTime { get; }

        #endregion

        #region URL方法

        long GetTimeStamp();

        /// <summary>
        /// extraParam is optional and defaults to null, so a call may pass only the path and the
        /// URL parameters.
        /// </summary>
        string GetUrl(string apiPath, object urlParam, object extraParam = null);

        #endregion

        #region 高级控制

        /// <summary>
        /// 注意：这是 GET 请求
        /// </summary>
        /// <typeparam name="T">返回值，部分没有返回值的请使用 <see cref="object"/>.</typeparam>
        /// <param name="apiPath"></param>
        /// <param name="urlParam"></param>
        /// <param name="encrypted"></param>
        /// <returns></returns>
        Task<T> GetAsync<T>(string apiPath, object urlParam, bool encrypted = true);

        /// <summary>
        /// 注意：这是 GET 请求
        /// </summary>
        /// <typeparam name="T">返回值，部分没有返回值的请使用 <see cref="object"/>.</typeparam>
        /// <param name="apiPath"></param>
        /// <param name="urlParam"></param>
        /// <param name="encrypted"></param>
        /// <returns></returns>
        T Get<T>(string apiPath, object urlParam, bool encrypted);

        /// <summary>
        /// 注意：这是 POST 请求
        /// </summary>
        /// <typeparam name="T">返回值，部分没有返回值的请使用 <see cref="object"/>.</typeparam>
        /// <param name="apiPath"></param>
        /// <param name="urlParam"></param>
        /// <param name="encrypted"></param>
        /// <returns></returns>
        Task<T> PostAsync<T>(string apiPath, object urlParam, bool encrypted = true);

        #endregion
    }
}
