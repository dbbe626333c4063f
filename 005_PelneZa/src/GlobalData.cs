using PelneZa.ViewModels.Max;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelneZa
{
    /// <summary>
    /// 全局数据：下载目录与已部署脚本工具的 3ds Max
    /// </summary>
    public static class GlobalData
    {
        /// <summary>
        /// 默认的下载目录
        /// </summary>
        public static string DefaultDownloadPath { get; set; } = Path.Combine(Path.GetTempPath(), "RalriLia", "Download");

        /// <summary>
        /// 已部署脚本工具的 3ds Max
        /// </summary>
        public static List<MaxPathInfo> DefaultMaxInfo { get; } = new List<MaxPathInfo>();

        /// <summary>
        /// 保存本地标签。标签由服务端保存（RequestManager 的标签接口），本机没有标签文件要写。
        /// </summary>
        public static System.Threading.Tasks.Task SaveLocalTag() => System.Threading.Tasks.Task.CompletedTask;
    }
}
