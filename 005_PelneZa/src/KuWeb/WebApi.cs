using Caliburn.Micro;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace KuWeb.WebAPI
{
    /// <summary>
    /// 脚本工具的更新包
    /// </summary>
    public static class ScriptUpdate
    {
        /// <summary>
        /// 更新包中脚本工具文件的名称
        /// </summary>
        public const string ScriptName = "RalriLiaShowScriptTool.mse";
    }

    public static class FileExtend
    {
        /// <summary>
        /// 把文件放到目标路径（覆盖）
        /// </summary>
        public static void ExecuteFile(string path, string goalPath)
        {
            var dir = Path.GetDirectoryName(goalPath);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.Copy(path, goalPath, true);
        }
    }

    public static class WindowHelper
    {
        /// <summary>
        /// 以窗口显示视图模型 TViewModel（视图 TView）；topmost 时窗口置顶，dock 为其在主窗口中的停靠边
        /// </summary>
        public static void Show<TViewModel, TView>(bool topmost, Dock dock) where TViewModel : new() where TView : FrameworkElement, new()
        {
            var settings = new Dictionary<string, object> { { "Topmost", topmost } };
            if (dock == Dock.Bottom)
                settings["WindowStartupLocation"] = WindowStartupLocation.CenterOwner;
            var manager = PelneZa.GlobalInfo.WindowManager ?? new WindowManager();
            manager.ShowWindowAsync(new TViewModel(), null, settings);
        }
    }
}
