using PelneZa;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace FirstPage
{
    /// <summary>
    /// Link to the 3ds Max plugin. 3ds Max is a host program that is not here: opening a model only
    /// logs the request; the checks look at the running processes and the plugin folder.
    /// </summary>
    public static class MaxPluginHelper
    {
        public class PluginConfig
        {
            public string ModelFolder { get; set; } = @":\LYKModel\";
            public string CacheFolder { get; set; } = @"Cache\";
        }

        public static PluginConfig Config { get; } = new PluginConfig();

        /// <summary>Folder the plugin opens models from.</summary>
        public static string ModelRootPath { get; set; } = Path.Combine(KuCommonLibrary.AppDirectory.LocalValueDir, "Model") + "\\";

        /// <summary>Folder the downloaded models are kept in.</summary>
        public static string ModelSourcePath { get; set; } = GlobalData.DefaultDownloadPath + "\\";

        /// <summary>Folder of the installed plugin.</summary>
        public static string PluginPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MaxPlugin");

        /// <summary>Local mode opens the copy on this machine; without the plugin the model is opened by path.</summary>
        public static bool IsUseLocalModel() => IsPluginInstalled();

        public static bool IsPluginInstalled() => Directory.Exists(PluginPath);

        public static bool IsMaxRunning() => Process.GetProcessesByName("3dsmax").Any();

        public static bool IsMaxFile(string path) => string.Equals(Path.GetExtension(path), ".max", StringComparison.OrdinalIgnoreCase);

        public static void OpenModel(string name, string path)
        {
            GlobalInfo.Log.Info($"[max] open model {name}: {path}");
        }
    }
}
