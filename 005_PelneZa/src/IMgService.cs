using System;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 程序服务接口
    /// </summary>
    public interface IMgService: ISingleton, IDisposable
    {
        /// <summary>
        /// 注册服务
        /// </summary>
        /// <param name="services">服务</param>
        void Register(params Service[] services);

        /// <summary>
        /// 删除服务
        /// </summary>
        /// <param name="keyName">服务名</param>
        void UnRegister(string keyName);

        /// <summary>
        /// 指定服务是否存在
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        bool IsExist(string serviceName);

        /// <summary>
        /// 同步无参数的服务的输出
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        Result Invoke(string serviceName);

        /// <summary>
        /// 同步带参数的服务的输出
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        Result Invoke(string serviceName, object param);
        /// <summary>
        /// 同步带参数的服务的输出
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        Result Invoke(string serviceName, params object[] args);

        /// <summary>
        /// 异步无参数的服务输出
        /// </summary>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        Task<Result> InvokeAsync(string serviceName);

        /// <summary>
        /// 异步带参数的服务的输出
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        Task<Result> InvokeAsync(string serviceName, object param);
    }
}
