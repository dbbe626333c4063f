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

        public FrameworkData FrameworkVersion() => null;

        /// <summary>
        /// Posts to the script update address with type "other" and the plugin name, and returns
        /// only the response data.
        /// </summary>
        public async Task<PluginData> PluginVersion(string pluginName)=>(await GlobalInfo.Web.PostAsync<WebResult<PluginData>>(WebUrl.RyScriptUpdate, new { type = "other", name = pluginName }))?.Data;
    }
}
