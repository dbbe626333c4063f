using System;
using System.IO;

namespace PelneZa
{
    /// <summary>
    /// 程序的环境
    /// </summary>
    public static class AppHelper
    {
        /// <summary>
        /// 程序的数据目录（默认为程序所在目录）
        /// </summary>
        public static string EnvironmentPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// 渲染插件的数据（Min：最低版本）
        /// </summary>
        public static PluginMin RenderToPluginData { get; } = new PluginMin();

        public class PluginMin
        {
            public int Min { get; set; }
        }

        /// <summary>
        /// 不显示窗口地运行程序并等它结束，返回其退出码
        /// </summary>
        public static int ExecuteNoDialog(string fileName, string arguments)
        {
            var info = new System.Diagnostics.ProcessStartInfo(fileName, arguments) { CreateNoWindow = true, UseShellExecute = false };
            using (var process = System.Diagnostics.Process.Start(info))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }

    public static class FileHelper
    {
        /// <summary>
        /// 拼接路径
        /// </summary>
        public static string GetFileFullPath(string[] parts) => Path.Combine(parts);
    }
}
