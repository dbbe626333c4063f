using System;
using System.Net.Http.Headers;

namespace PelneZa.Browser.Interface
{
    /// <summary>
    /// 浏览器内核的公共接口（Chromium 的 Kernel、IE 的 Browser）
    /// </summary>
    public interface IBrowserBase : IDisposable
    {
        Types Type { get; }

        string UserAgent { get; set; }

        dynamic JavaScript { get; set; }

        bool IsDispose { get; set; }

        event Action BrowserInitialized;
        event Action<string> UrlChanged;
        event Action<dynamic> FaviconChanged;
        event Action<string> TitleChanged;
        event Action LoadStarted;
        event Action LoadFinished;

        void InitializedBrowser();

        void InjectScript(dynamic script);

        void Navigate(string url);

        void Navigate(string url, HttpHeaders headers, string data);

        void NavigateHTML(string html);

        void NavigateLocalFile(string path);

        void StopNavigate();
    }
}
