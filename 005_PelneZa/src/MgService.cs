using System;
using System.Collections.Generic;
using System.Runtime;
using System.Threading.Tasks;

namespace PelneZa
{
    /// <summary>
    /// 服务管理接口默认实现。
    /// </summary>
    public class MgService : Singleton<MgService>, IMgService
    {
        private readonly Dictionary<string, Service> _serveDict = new Dictionary<string, Service>();

        /// <summary>
        /// Assigning by index means a service whose name is already registered replaces the earlier
        /// one without an error.
        /// </summary>
        public void Register(params Service[] services) => services.ForEach(v => _serveDict[v.Name] = v);

        /// <summary>
        /// Removing a name that is not registered does nothing and throws no error.
        /// </summary>
        public void UnRegister(string keyName) => _serveDict.Remove(keyName);

        /// <summary>
        /// 判断服务是否已经存在。
        /// </summary>
        /// <param name="serviceName"> 服务名。 </param>
        public bool IsExist(string serviceName) => _serveDict.ContainsKey(serviceName);

        /// <summary>
        /// 同步阻塞模式执行指定的服务。
        /// </summary>
        /// <param name="serviceName"> 服务名。 </param>
        public Result Invoke(string serviceName)
        {
            // An unregistered name throws KeyNotFoundException.
            return _serveDict[serviceName].Invoke();
        }
        /// <summary>
        /// 同步阻塞模式执行指定的服务。
        /// </summary>
        /// <param name="serviceName"> 服务名。 </param>
        /// <param name="param"> 单个参数。 </param>
        public Result Invoke(string serviceName, object param)
        {
            return _serveDict[serviceName].Invoke(param);
        }
        /// <summary>
        /// 同步阻塞模式执行指定的服务。
        /// </summary>
        /// <param name="serviceName"> 服务名。 </param>
        /// <param name="args"> 参数集合。 </param>
        public Result Invoke(string serviceName, params object[] args)
        {
            // A single non-array argument binds to the object overload instead, so this overload
            // runs only with zero or several args or an explicit array.
            return _serveDict[serviceName].Invoke(args);
        }

        /// <summary>
        /// 异步非阻塞模式执行指定的服务。
        /// </summary>
        /// <param name="serviceName"> 服务名。 </param>
        public async Task<Result> InvokeAsync(string serviceName)
        {
            // The lookup runs on the thread pool, so an unknown name faults the returned task
            // rather than throwing at the call.
            var task = Task.Run(() => _serveDict[serviceName].Invoke());
            return await task;
        }
        /// <summary>
        /// 异步非阻塞模式执行指定的服务。
        /// </summary>
        /// <param name="serviceName"> 服务名。 </param>
        public async Task<Result> InvokeAsync(string serviceName, object param)
        {
            var task = Task.Run(() => _serveDict[serviceName].Invoke(param));
            return await task;
        }
    }
}
