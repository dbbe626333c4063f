using PelneZa;
using PelneZa.Models.Api;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SyviLix.Implements
{
    /// <summary>
    /// The start calls the framework check after sign-in, only when a user is logged in; the
    /// options page's 检查更新 calls it too.
    /// </summary>
    public interface IUpgradeService
    {
        /// <summary>
        /// 预加载版本数据
        /// </summary>
        List<PluginData> PrepPluginVersions { get; set; }

        List<PluginInfo> Plugins { get; set; }

        XmlConfigUtil Config { get; set; }


        /// <summary>
        /// 检查框架的更新
        /// </summary>
        void CheckUpdateForFramework();

        /// <summary>
        /// 检测所有插件更新
        /// </summary>
        Task<bool> CheckUpdateForPlugin(PluginInfo app);

        /// <summary>
        /// 更新框架
        /// </summary>
        /// <param name="data"></param>
        void PushUpdateForFramework(string data);

        /// <summary>
        /// 更新插件
        /// </summary>
        void PushUpdateForPlugin(string data);

        /// <summary>
        /// 更新已完成
        /// </summary>
        void UpgradedForPlugin(int versionid);

        /// <summary>
        /// 更新异常
        /// </summary>
        void UpgradedExceptionForPlugin(int versionid);

        /// <summary>
        /// 保存改变了的版本数据
        /// </summary>
        void SaveVersionsData();
    }
}
