/*
 * Wraps a DotNetBrowser IBrowser in a templated WPF control that implements IBrowserBase. Once the
 * template is applied and a browser is present, the browser is shown in a BrowserView inside the
 * Part_BrowserContent slot. Its title, favicon, load and navigation events are then passed on as
 * plain Action events. Hardware acceleration is a process-wide choice kept in CefManager: the
 * first kernel to set it fixes it, and every later bool-constructed kernel must match. Navigation
 * calls go straight to the browser's Navigation object, while script injection also publishes the
 * main frame through CaliburnUtil.ScriptFrame.
 */
using DotNetBrowser.Browser;
using DotNetBrowser.Browser.Events;
using DotNetBrowser.Navigation;
using DotNetBrowser.Navigation.Events;
using DotNetBrowser.Wpf;
using PelneZa.Browser.Interface;
using System;
using System.Net.Http.Headers;
using System.Windows.Controls;

namespace PelneZa.Browser.Chromium
{
    /// <summary>
        /// 默认的内核
        /// Default Kernel
        /// </summary>
    [System.Windows.TemplatePart(Name = "Part_BrowserContent", Type = typeof(DotNetBrowser.Wpf.BrowserView))]
    public partial class Kernel : System.Windows.Controls.Control, IBrowserBase
    {
        /// <summary>
        /// 使用也DotNetBrowser 的内核
        /// New internal Kernel that use DotNetBrowser
        /// </summary>
        /// <param name="hardwareAccelerated">硬件加速</param>
        public Kernel(bool hardwareAccelerated = false)
        {
            // CefManager.HardwareAccelerated stays null until some kernel decides it. For example,
            // a first Kernel(true) stores true, and a later Kernel(false) then fails the check
            // below with "HardwareAccelerated must be True for this Kernel".
            if (CefManager.HardwareAccelerated==null)
            {
                CefManager.HardwareAccelerated = hardwareAccelerated;
            }

            // Also runs right after the assignment above, where it passes trivially; only a
            // mismatch with a value fixed earlier throws.
            if (hardwareAccelerated != CefManager.HardwareAccelerated)
            {
                throw new ArgumentException("HardwareAccelerated must be "+CefManager.HardwareAccelerated + " for this Kernel");
            }
        }

        /// <summary>
        /// 使用也DotNetBrowser 的内核
        /// New internal Kernel that use DotNetBrowser
        /// </summary>

        public Kernel(IBrowser browser)
        {
            // This path neither reads nor changes CefManager.HardwareAccelerated; the given
            // browser instance is used as it is.
            LocalBrowser = browser;
        }

        public Types Type => Types.DotNetBrowser;
        public INavigation Navigation => LocalBrowser.Navigation;

        /// <summary>
        /// User agent
        /// </summary>
        public string UserAgent
        {
            get => LocalBrowser.UserAgent;
            set =>LocalBrowser.UserAgent =value;
        }

        public object JavaScript
        {
            // Runs the expression document in the main frame and returns whatever
            // ExecuteJavaScript yields.
            get => LocalBrowser.MainFrame.ExecuteJavaScript("document");
            set => LocalBrowser.MainFrame.ExecuteJavaScript("document");
        }

        /// <summary>
        /// Is it disposed
        /// </summary>
        public bool IsDispose { get; set; }
        /// <summary>
        /// Is GPU running ?
        /// </summary>
        public bool HardwareAccelerated { get ; set; }

        /// <summary>
        /// When browser is inizilized ,You can do some Process.
        /// </summary>
        public event Action BrowserInitialized;
        /// <summary>
        /// When url is changed
        /// </summary>
        public event Action<string> UrlChanged;
        /// <summary>
        /// change favion
        /// </summary>
        public event Action<object> FaviconChanged;
        
        /// <summary>
        /// when title is changed
        /// </summary>
        public event Action<string> TitleChanged;
        /// <summary>
        /// when loadStart event is ok
        /// </summary>
        public event Action LoadStarted;
        /// <summary>
        /// when load is finished
        /// </summary>
        public event Action LoadFinished;


        #region Override

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The part is looked up by name and cast to ContentControl; if it is absent or of
            // another type, _browserContent is null and no view is created.
            _browserContent = Template.FindName("Part_BrowserContent", this) as ContentControl;

            // Must come after the lookup above, because CheckInitializationNeeded depends on
            // _browserContent.
            CheckInitializationNeeded();


            // Fills the shared setting only if nothing has fixed it yet; an existing value is
            // never overwritten here.
            if (CefManager.HardwareAccelerated == null)
            {
                CefManager.HardwareAccelerated = HardwareAccelerated;
            }
        }
        #endregion
        #region initialized
        void CheckInitializationNeeded()
        {
            // Needs both the template slot and a browser. The bool constructor assigns no browser
            // here, so this returns early while LocalBrowser is null.
            if (_browserContent==null || this.LocalBrowser == null)
            {
                return;
            }

            LocalBrowserView = new BrowserView(LocalBrowser);
            _browserContent.Content = LocalBrowserView;
            // Events are hooked only on this path, after the view has been placed in the content
            // slot.
            InitializeEvent();
        }


        /// <summary>
        /// Initialized Browser
        /// </summary>
        public void InitializedBrowser()
        {
            // Raises BrowserInitialized synchronously; with no subscribers nothing happens.
            if(BrowserInitialized != null)
                BrowserInitialized();
        }
       
        /// <summary>
        /// Injection for web page
        /// </summary>
        /// <param name="script"></param>
        public void InjectScript(object script)
        {
            // A script that is not a string turns into null through the as cast before it reaches
            // ExecuteJavaScript.
            LocalBrowser.MainFrame.ExecuteJavaScript(script as string);
            // Stores the main frame in a shared static, so whichever kernel injected a script last
            // owns CaliburnUtil.ScriptFrame.
            PelneZa.Utils.CaliburnUtil.ScriptFrame = LocalBrowser.MainFrame;
        }

        #endregion

        #region  Event
        private void InitializeEvent()
        {
            Interceptor.ResetHeaders();
            // Allows page scripts to call window.open.
            LocalBrowser.Preferences.SetCanRunJavaScriptWindowOpen(true);
            LocalBrowser.TitleChanged += TitleChangEvent;
            LocalBrowser.FaviconChanged += FaviconChangedEvent;
            LocalBrowser.Navigation.LoadStarted += new EventHandler<LoadStartedEventArgs>(LoadStartedEvent);
            LocalBrowser.Navigation.NavigationStarted += new EventHandler<NavigationStartedEventArgs>(NavigationStartedEvent);
            LocalBrowser.LoadFinished += LocalBrowser_LoadFinished;
            // Replaces the browser's context menu and dialog handling with the Easy handlers.
            LocalBrowser.ContextMenuHandler = new EasyContextMenuHandler();
            LocalBrowser.DialogHandler = new EasyDialogHandler();


        }

        private void LocalBrowser_LoadFinished(object sender, LoadFinishedEventArgs e)
        {
            if (LoadFinished != null)
            {
                LoadFinished();
            }

            // Unsubscribes after the first finished load, so LoadFinished fires at most once per
            // hookup, while LoadStarted keeps firing for every load.
            LocalBrowser.LoadFinished -= LocalBrowser_LoadFinished;
        }

        private void FaviconChangedEvent(object sender, FaviconChangedEventArgs e)
        {
            if (FaviconChanged != null)
            {
                // Passes on the favicon URL, not an image, as the object argument.
                FaviconChanged(e.FaviconUrl);
            }
        }

        private void TitleChangEvent(object sender, TitleChangedEventArgs e)
        {
            if (TitleChanged != null)
            {
                TitleChanged(e.Title);
                
            }
        }

        private void LoadStartedEvent(object sender, LoadStartedEventArgs e)
        {
            if (LoadStarted != null)
            {
                LoadStarted();
            }
        }


        private void NavigationStartedEvent(object sender, NavigationStartedEventArgs e)
        {

            if (UrlChanged != null)
            {
                // Reports the target URL as soon as navigation starts, before its content has
                // loaded.
                UrlChanged(e.Url);
            }
        }
        #endregion
        #region Navigate

        /// <summary>
        /// Navigate to  url
        /// </summary>
        /// <param name="url">域名</param>
        public void Navigate(string url)
        {
            LocalBrowser.Navigation.LoadUrl(url);
        }
        /// <summary>
        /// Navigate to  url with http header and method options
        /// </summary>
        /// <param name="url">域名</param>
        /// <param name="headers"></param>
        /// <param name="data">内核没有任何处理,简单的接口实现</param>
        public void Navigate(string url, HttpHeaders headers, string data)
        {
            var tcpHeaders = LocalBrowser.Preferences.GetExtraHeaders();
            var extraHeaders = Modules.HttpHelper.ConvertHeaders(headers);
            // Replaces the browser's extra headers with the converted set before loading; nothing
            // here restores the previous set afterwards.
            LocalBrowser.Preferences.SetExtraHeaders(extraHeaders);
            LocalBrowser.Navigation.LoadUrl(url);
        }
        /// <summary>
        /// 加载本地网页
        /// </summary>
        /// <param name="path">path完整路径</param>
        public void NavigateLocalFile(string path)
        {
            LocalBrowser.Navigation.LoadFile(path);
        }
        /// <summary>
        ///  加载Html
        /// </summary>
        /// <param name="html">HTML</param>
        public void NavigateHTML(string html)
        {
            LocalBrowser.Navigation.LoadHtml(html);
        }

        /// <summary>
        /// 停止加载
        /// </summary>
        public void StopNavigate()
        {
            LocalBrowser.Navigation.StopLoading();
        }
        /// <summary>
        /// 回收
        /// </summary>
        public void Dispose()
        {
            // The flag is set before the browser is disposed, so it is already true even if
            // disposal throws.
            IsDispose = true;
            LocalBrowser.Dispose();
        }

        private void CallJs()
        {


        }
        #endregion

    }
}
