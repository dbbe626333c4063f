using System.Windows.Controls.Primitives;

namespace PelneZa
{
    public static class PopupExtensions
    {
        /// <summary>
        /// 关闭弹出框
        /// </summary>
        public static void Hide(this Popup popup) => popup.IsOpen = false;

        /// <summary>
        /// 打开或关闭弹出框
        /// </summary>
        public static void ShowHide(this Popup popup, bool show) => popup.IsOpen = show;
    }
}
