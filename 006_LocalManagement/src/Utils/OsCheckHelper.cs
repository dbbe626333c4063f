using System;
using System.IO;

namespace LocalManagement
{
    /// <summary>
    /// Host stand-in: the Windows system disk is read from a setting, by default the root of the
    /// Windows folder (e.g. C:\); runs and tests elsewhere point it at a folder of their own.
    /// </summary>
    public static class OsCheckHelper
    {
        public static string WindowsDisk { get; set; } = GetDefaultDisk();

        private static string GetDefaultDisk()
        {
            var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            return Path.GetPathRoot(string.IsNullOrEmpty(windows) ? Environment.CurrentDirectory : windows);
        }

        public static string GetWindowsDisk()
        {
            return WindowsDisk;
        }
    }
}
