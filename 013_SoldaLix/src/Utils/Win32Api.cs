using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace SoldaLix.Utils
{
    /// <summary>
    /// Window calls used to find 3ds Max and the client, and to hand the client its commands by WM_COPYDATA.
    /// </summary>
    public static class Win32Api
    {
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// COPYDATASTRUCT: dwData carries the <see cref="Enums.LykOperate"/>, lpData the Base64 text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            private IntPtr _dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;

            public int dwData { get => (int)_dwData; set => _dwData = (IntPtr)value; }
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int MessageBox(int hWnd, string text, string caption, int type);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref CopyDataStruct lParam);

        [DllImport("user32.dll")]
        public static extern int GetWindowThreadProcessId(IntPtr hWnd, out int processId);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        public static string GetWindowTitle(IntPtr hWnd)
        {
            var title = new StringBuilder(GetWindowTextLength(hWnd) + 1);
            GetWindowText(hWnd, title, title.Capacity);
            return title.ToString();
        }

        /// <summary>
        /// The main window of the running client (process <see cref="GlobalInfo.LykProcessName"/>), or IntPtr.Zero.
        /// </summary>
        public static IntPtr GetLiuYunKuWinHandle()
        {
            foreach (var process in Process.GetProcessesByName(GlobalInfo.LykProcessName))
            {
                if (process.MainWindowHandle != IntPtr.Zero)
                    return process.MainWindowHandle;
            }
            return IntPtr.Zero;
        }
    }
}
