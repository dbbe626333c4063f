using PelneZa.Models.Api;
using System;
using System.Threading.Tasks;

namespace PelneZa.Implements.Api.Update
{
    public class Update : IUpdate
    {
        /// <summary>
        /// Always returns null; callers must handle that.
        /// </summary>
        public VersionsData VersionInformations() => null;

        /// <summary>
        /// Posts to the script update address with type "main" (the main app, as PluginData's
        /// is_main/main_app_version_* name it) and the installed version id; the server answers
        /// whether and what to install.
        /// </summary>
        public FrameworkData FrameworkVersion() => GlobalInfo.Web.Post<WebResult<FrameworkData>>(WebUrl.RyScriptUpdate, new { type = "main", version_id = GlobalInfo.FrameworVersion?.version_id ?? 0 })?.Data;

        /// <summary>
        /// Posts to the script update address with type "other" and the plugin name, and returns
        /// only the response data.
        /// </summary>
        public async Task<PluginData> PluginVersion(string pluginName)=>(await GlobalInfo.Web.PostAsync<WebResult<PluginData>>(WebUrl.RyScriptUpdate, new { type = "other", name = pluginName }))?.Data;
    }
}
