using System.Runtime.InteropServices;

namespace FirstPage
{
    public static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref System.Drawing.Point lpPoint);
    }
}
