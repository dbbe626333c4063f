/*
 * Adds GlobalActivate, an extension that activates a WPF window even when the foreground window
 * belongs to another thread. It does this by attaching that thread's input to the window's thread
 * around the activation. The User32 imports are used only inside GlobalActivate, and SetWindowPos
 * is also public.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace PelneZa.Utils
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;

    public static class SystemWindows
    {
        [DllImport("User32.dll")]
        static extern IntPtr GetForegroundWindow();
        [DllImport("User32.dll")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

        [DllImport("User32.dll")]
        static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);


        public static void GlobalActivate(this Window w)
        {
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(w);
            // Passing IntPtr.Zero asks only for the thread id, not the process id.
            var foreThread = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
            var appThread = GetWindowThreadProcessId(interopHelper.Handle, IntPtr.Zero);
            if (foreThread != appThread)
            {
                // The input stays attached only around Activate and the two SetWindowPos calls;
                // when both windows share a thread, a plain Activate is enough.
                AttachThreadInput(foreThread, appThread, true);
                w.Activate();
                SetWindowPos(interopHelper.Handle, new IntPtr(-1), 0, 0, 0, 0, 0x0001 | 0x0002 | 0x0040);
                SetWindowPos(interopHelper.Handle, new IntPtr(-2), 0, 0, 0, 0, 0x0001 | 0x0002 | 0x0040);
                AttachThreadInput(foreThread, appThread, false);
            }
            else
            {
                w.Activate();
            }
        }

        [DllImport("User32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd,
            IntPtr hWndInsertAfter,
            int X,
            int Y,
            int cx,
            int cy,
            uint uFlags);
    }
}
