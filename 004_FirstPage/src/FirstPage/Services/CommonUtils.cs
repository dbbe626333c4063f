using PelneZa;
using System.Diagnostics;

namespace FirstPage
{
    /// <summary>
    /// Mode and path questions of the detail page, answered from the client's mode (GlobalInfo).
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>Signed in with the backend reachable (not the offline mode).</summary>
        public static bool IsNetworkMode => !GlobalInfo.IsOffline;

        /// <summary>Resources live on the company's server (enterprise mode).</summary>
        public static bool IsRemoteServer => GlobalInfo.IsEnterprise;

        public static bool IsOnline => !GlobalInfo.IsOffline;

        /// <summary>Folder of the resources kept on this machine.</summary>
        public static string LocalResourcePath => GlobalData.DefaultDownloadPath;

        /// <summary>Root of the company's shared resource folder (mapped drive).</summary>
        public static string RemoteSharePath { get; set; } = @"Z:\";

        /// <summary>A resource-relative path ("/a/b.max") as a local relative path ("a\b.max").</summary>
        public static string ToLocalPath(string path) => path?.Replace('/', '\\').TrimStart('\\');

        /// <summary>
        /// The text of an alert in the client's language (Chinese, en when the UI is English).
        /// </summary>
        public static string UIAlert(string zh, string en) => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" ? en : zh;

        /// <summary>
        /// The tab tag of a kind of detail list (its name, e.g. "theDetailRecommend").
        /// </summary>
        public static string ConvertResTypeToString(System.Enum type) => type.ToString();

        public static void OpenFile(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
