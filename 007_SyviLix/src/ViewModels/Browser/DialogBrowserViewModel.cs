/*
 * Carries the title, URL and optional script object for a dialog that shows a web page; the title
 * becomes the screen's DisplayName and the rest is exposed for binding.
 */
using SyviLix.Views;
using PelneZa;

namespace SyviLix.ViewModels.Browser
{
    public class DialogBrowserViewModel :Caliburn.Micro.Screen
    {
        #region 构造函数

        public DialogBrowserViewModel(string title, string url)
        {
            DisplayName = title;
            Url = url;
        }

        public DialogBrowserViewModel(string title, string url, object script)
        {
            DisplayName = title;
            Url = url;
            Script = script;
        }

        #endregion 构造函数

        #region 页面绑定

        public string Url { get; set; }

        public object Script { get; set; }

        #endregion 页面绑定

    }
}
