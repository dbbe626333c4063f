/*
 * Wraps a BrowserControl in a Caliburn.Micro screen and copies the control's events into bindable
 * properties. Each constructor builds the control a different way: empty, around an existing
 * IBrowser, or from a URL with an optional script object. The handlers set a progress flag, the
 * favicon and the screen's DisplayName.
 */
#region using

using DotNetBrowser.Browser;
using PelneZa;
using PelneZa.Browser.Controls;
using Caliburn.Micro;

#endregion using

namespace SyviLix.ViewModels.Browser
{
    public class BrowserViewModel : Screen
    {
        #region 构造函数

        public BrowserViewModel()
        {
            Browser = new BrowserControl();
        }

        public BrowserViewModel(IBrowser browser)
        {
            Browser = new BrowserControl(browser);
        }

        public BrowserViewModel(string url, object script = null)
        {
            Browser = new BrowserControl(url, script);
        }

        #endregion 构造函数

        #region 页面绑定
        public bool Indeterminate { get; set; } = true;
        public bool BrowserLabel { get; set; } = true;

        public System.Windows.Media.ImageSource Favicon { get; set; }
        public BrowserControl Browser { get; set; }

        #endregion 页面绑定

        #region 事件

        /// <summary>
        /// 导航改变事件
        /// </summary>
        /// <param name="args"></param>
        public void NavigationChanged(NavigationEventArgs args)
        {
            // Only network navigations change the flag. It stays true while loading and turns
            // false once the event reports a stop. Other navigation events leave it as it is.
            if (args.Network) Indeterminate = !args.Stop;
        }

        /// <summary>
        /// icon改变事件
        /// </summary>
        /// <param name="args"></param>
        public void FaviconChanged(FaviconEventArgs args)
        {
            // The as cast leaves Favicon null when the icon is not a WPF ImageSource.
            Favicon = args.Favicon as System.Windows.Media.ImageSource;
        }

        /// <summary>
        /// 标题改变事件
        /// </summary>
        /// <param name="args"></param>
        public void TitleChanged(TitleEventArgs args)
        {
            // DisplayName is the screen title that the hosting window or tab binds to.
            DisplayName = args.Title;
        }

        #endregion 事件
    }
}
