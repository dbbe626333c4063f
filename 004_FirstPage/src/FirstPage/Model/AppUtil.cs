using PelneZa;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace FirstPage.Model
{
    /// <summary>
    /// Settings and small helpers of the detail page's local files.
    /// </summary>
    public static class AppUtil
    {
        /// <summary>
        /// True when the client shows the new account layout (shell coins instead of gold).
        /// </summary>
        public static bool IsAppNewInfoView { get; set; }

        /// <summary>
        /// Folder that holds one sub-folder per downloaded resource.
        /// </summary>
        public static string AppFileBasePath => GlobalData.DefaultDownloadPath + "\\";

        /// <summary>
        /// The number with thousands separators, e.g. 1234567 gives "1,234,567".
        /// </summary>
        public static string WithComma(this int value) => value.ToString("N0", CultureInfo.InvariantCulture);

        /// <summary>
        /// The full path of a file or folder path.
        /// </summary>
        public static string GetPath(this string path) => Path.GetFullPath(path);

        /// <summary>
        /// Opens the file or folder with its program.
        /// </summary>
        public static void ExecuteLocal(this string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
