using PelneZa;
using PelneZa.Models.Api;
using System.Threading.Tasks;

namespace SyviLix.Implements
{
    public partial class UpgradeService
    {
        /// <summary>
        /// 框架的最新版本与安装数据（更新接口）
        /// </summary>
        private FrameworkData GetFrameworkDataFromApi()
        {
            return LykApi.GetUpdateApi().FrameworkVersion();
        }

        /// <summary>
        /// 插件的最新版本（更新接口，按插件 Key）
        /// </summary>
        private Task<PluginData> GetPluginDataFromApi(PluginInfo app)
        {
            return LykApi.GetUpdateApi().PluginVersion(app.Key);
        }
    }
}
