using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PelneZa
{
    /// <summary>
    /// WM_COPYDATA 传递的数据（COPYDATASTRUCT），lpData 为文本
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Win32DataStruct
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;

        /// <summary>
        /// 消息文本
        /// </summary>
        public string MessageContent
        {
            get => lpData;
            set
            {
                lpData = value;
                cbData = value == null ? 0 : Encoding.Default.GetByteCount(value) + 1;
            }
        }
    }

    /// <summary>
    /// EnumWindows/EnumChildWindows 的回调
    /// </summary>
    public delegate bool EnumWindowsProc(IntPtr hWnd, int lParam);
}
