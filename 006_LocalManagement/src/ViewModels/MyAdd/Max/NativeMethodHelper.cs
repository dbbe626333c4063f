using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace LocalManagement.ViewModels.MyAdd.Max
{
    /// <summary>
    /// Plain stand-in for the 3ds Max host's window helper (3ds Max is a host program): it finds
    /// running 3ds Max main windows by process name and wraps the few user32 calls the add screen
    /// makes on them.
    /// </summary>
    public static class NativeMethodHelper
    {
        /// <summary>
        /// 正在运行的 3ds Max 主窗口
        /// </summary>
        public static List<IntPtr> GetMaxToolWindows()
        {
            return Process.GetProcessesByName("3dsmax")
                .Select(t => t.MainWindowHandle)
                .Where(t => t != IntPtr.Zero)
                .ToList();
        }

        /// <summary>
        /// 窗口标题
        /// </summary>
        public static string GetWindowTitle(IntPtr hWnd)
        {
            var text = new StringBuilder(256);
            GetWindowText(hWnd, text, text.Capacity);
            return text.ToString();
        }

        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);
    }
}
