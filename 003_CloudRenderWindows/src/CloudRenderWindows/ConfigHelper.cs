using System.IO;
using PelneZa;

namespace CloudRenderWindows
{
    /// <summary>
    /// 渲染结果的本地根目录
    /// </summary>
    public static class ConfigHelper
    {
        public static string RenderPath => Path.Combine(AppHelper.EnvironmentPath, "RenderDownload");
    }
}
