using System;

namespace PelneZa
{
    public static class MgTipExtensions
    {
        /// <summary>
        /// 询问框（确定为 true）
        /// </summary>
        public static bool ShowBox(this IMgTip tip, string title, string msg) => tip.ShowDialog(msg, title);

        /// <summary>
        /// 错误提示，异常记入日志
        /// </summary>
        public static void ShowError(this IMgTip tip, string msg, Exception ex)
        {
            GlobalInfo.Log.Error(msg, ex);
            tip.ShowCenterTip(msg);
        }
    }
}
