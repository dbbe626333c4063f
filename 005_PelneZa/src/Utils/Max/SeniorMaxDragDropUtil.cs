using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace PelneZa.Utils.Max
{
    public partial class SeniorMaxDragDropUtil
    {
        private static int WM_GETTEXT = 0x000D;
        private static int WM_SETTEXT = 0x000C;
        private static int EM_REPLACESEL = 0x00C2;
        private static int WM_CHAR = 0x0102;
        private static int VK_RETURN = 0x000D;
        private static int WM_UNDO = 0x0304;
        private static int EM_EMPTYUNDOBUFFER = 0x00CD;

        /// <summary>
        /// 执行脚本文件
        /// </summary>
        /// <param name="maxHandle"></param>
        /// <param name="maxScriptFile"></param>
        /// <returns></returns>
        public bool ExecuteMaxScriptFile(IntPtr maxHandle, string maxScriptFile)
        {
            List<string> lstMS = new List<string>();
            using (StreamReader sr = new StreamReader(maxScriptFile))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    lstMS.Add(line);
                }
            }

            IntPtr hMScriptListener = new IntPtr(0);
            try
            {
                // The listener control is picked by its control id 1176; the first match stops
                // enumeration. If none matches, the handle stays zero and
                // the messages below go to a zero handle.
                EnumChildWindows((int)maxHandle, (h, p) =>
                {
                    if (GetDlgCtrlID(h) == 1176)
                    {
                        hMScriptListener = h;
                        return false;
                    }
                    return true;
                }, IntPtr.Zero);
                foreach (var item in lstMS)
                {
                    // Each line replaces the control's whole text, then a simulated Enter runs it,
                    // so lines go one at a time in file order.
                    SendMessage(hMScriptListener, WM_SETTEXT, 0, item + "\0 ");
                    SendMessage(hMScriptListener, WM_CHAR, VK_RETURN, 0);
                }
            }
            catch (Exception e)
            {
            }
            // Always returns true, even when enumeration or sending threw.
            return true;
        }

        /// <summary>
        /// 执行脚本内容
        /// </summary>
        /// <param name="maxHandle"></param>
        /// <param name="maxScript"></param>
        /// <returns></returns>
        public bool ExecuteMaxScript(IntPtr maxHandle, string maxScript)
        {
            IntPtr hMScriptListener = new IntPtr(0);
            try
            {
                EnumChildWindows((int)maxHandle, (h, p) =>
                {
                    if (GetDlgCtrlID(h) == 1176)
                    {
                        hMScriptListener = h;
                        return false;
                    }
                    return true;
                }, IntPtr.Zero);
                // The whole script is sent as one text; multi-line content still gets only one
                // Enter.
                SendMessage(hMScriptListener, WM_SETTEXT, 0, maxScript + "\0 ");
                SendMessage(hMScriptListener, WM_CHAR, VK_RETURN, 0);
            }
            catch (Exception e)
            {
            }
            return true;
        }

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, string lParam);
        /// <summary>
        /// The int overload is used for WM_CHAR, where lParam is a number rather than text.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, int lParam);
    }
}
