using System.IO;
using KuCommonLibrary;

namespace LocalManagement
{
    /// <summary>
    /// The app's folders (AppDirectory), created on first use.
    /// </summary>
    public static class AppDir
    {
        /// <summary>
        /// Folder of the app's local databases.
        /// </summary>
        public static string LocalValueDir => Directory.CreateDirectory(AppDirectory.LocalValueDir).FullName;
    }

    public static class SettingUtil
    {
        /// <summary>
        /// A path under the settings folder; its folder is created when missing.
        /// </summary>
        public static string GetSettingDir(string relativePath)
        {
            var path = Path.Combine(AppDirectory.SettingDir, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }
    }
}
