using System.Diagnostics;
using System.IO;

namespace FirstPage
{
    public static class IOHelper
    {
        /// <summary>
        /// Opens the folder in Explorer with the file selected; without a file, the folder itself
        /// (or the file's folder when only a file is known).
        /// </summary>
        public static void OpenDirectory(string path, string file)
        {
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
                Process.Start("explorer.exe", $"/select,\"{file}\"");
            else if (!string.IsNullOrEmpty(path))
                Process.Start("explorer.exe", $"\"{path}\"");
        }
    }
}
