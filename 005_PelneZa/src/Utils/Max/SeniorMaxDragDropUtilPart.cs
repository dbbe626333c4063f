using System;
using System.Runtime.InteropServices;

namespace PelneZa.Utils.Max
{
    public partial class SeniorMaxDragDropUtil
    {
        [DllImport("User32.dll")]
        private static extern bool EnumChildWindows(int hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("User32.dll")]
        private static extern int GetDlgCtrlID(IntPtr hWnd);
    }
}
