/*
 * Exposes an Internet Explorer–typed browser through the shared browser interface: callers read
 * the fixed Type, set UserAgent and JavaScript, subscribe to the page and navigation events, and
 * call the navigation and lifecycle methods.
 */
using System;
using System.Net.Http.Headers;

namespace PelneZa.Browser.InternetExplorer
{
    public class Browser : Interface.IBrowserBase
    {
        #region 属性
        public Types Type
        {
            // Computed on each read with no setter, so every instance reports InternetExplorer.
            get => Types.InternetExplorer;
        }

        public string UserAgent { get; set; }

        public dynamic JavaScript { get; set; }

        /// <summary>
        /// Starts as true, so a newly constructed instance reports itself as disposed until
        /// something sets it to false.
        /// </summary>
        public bool IsDispose { get; set; } = true;

        #endregion
        #region Event

        public event Action BrowserInitialized;
        public event Action<string> UrlChanged;
        public event Action<dynamic> FaviconChanged;
        public event Action<string> TitleChanged;
        public event Action LoadStarted;
        public event Action LoadFinished;
        #endregion
        #region 函数
        public void Dispose()
        {
        }

        public void InitializedBrowser()
        {
        }

        public void InjectScript(dynamic script)
        {
        }

        public void Navigate(string url)
        {
        }

        public void Navigate(string url, HttpHeaders headers, string data)
        {
        }

        public void NavigateHTML(string html)
        {
        }

        public void NavigateLocalFile(string path)
        {
        }

        public void StopNavigate()
        {
        }


        #endregion
    }
}
