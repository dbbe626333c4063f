using PelneZa.Models.Api;
using System.Threading.Tasks;

namespace PelneZa.Implements.Api.Update
{
    /// <summary>
    /// 更新
    /// </summary>
    public interface IUpdate
    {
        /// <summary>
        /// 版本信息
        /// </summary>
        /// <returns></returns>
        VersionsData VersionInformations();
        /// <summary>
        /// 框架版本
        /// </summary>
        /// <returns></returns>
        FrameworkData FrameworkVersion();
        /// <summary>
        /// 插件版本
        /// </summary>
        /// <param name="pluginName">插件名称</param>
        /// <returns></returns>
        Task<PluginData?> PluginVersion(string pluginName);
    }
}
