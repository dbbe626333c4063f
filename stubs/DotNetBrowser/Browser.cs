// Plain stand-in for DotNetBrowser's browser (a browser engine, not served here): it renders nothing;
// navigation only records the address and raises the navigation and load events, so callers run on.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DotNetBrowser.Browser.Events;
using DotNetBrowser.Browser.Handlers;
using DotNetBrowser.Handlers;
using DotNetBrowser.Navigation;
using DotNetBrowser.Navigation.Events;

namespace DotNetBrowser.Browser
{
    public interface IBrowser : IDisposable
    {
        INavigation Navigation { get; }
        string Url { get; }
        string Title { get; }
        string UserAgent { get; set; }
        IFrame MainFrame { get; }
        IBrowserPreferences Preferences { get; }
        object ContextMenuHandler { get; set; }
        object DialogHandler { get; set; }
        IHandler<ShowContextMenuParameters, ShowContextMenuResponse> ShowContextMenuHandler { get; set; }
        IHandler<OpenPopupParameters> OpenPopupHandler { get; set; }
        bool IsDisposed { get; }
        event EventHandler<TitleChangedEventArgs> TitleChanged;
        event EventHandler<FaviconChangedEventArgs> FaviconChanged;
        event EventHandler<LoadFinishedEventArgs> LoadFinished;
        event EventHandler<EventArgs> Disposed;
    }

    public interface IFrame
    {
        /// <summary>No engine: the script is not run and the result is null.</summary>
        Task<object> ExecuteJavaScript(string javaScript);
    }

    public interface IBrowserPreferences
    {
        void SetCanRunJavaScriptWindowOpen(bool value);
        IDictionary<string, string> GetExtraHeaders();
        void SetExtraHeaders(IDictionary<string, string> headers);
    }

    /// <summary>The stand-in browser.</summary>
    public class Browser : IBrowser, IFrame, IBrowserPreferences, INavigation
    {
        private IDictionary<string, string> _headers = new Dictionary<string, string>();

        public INavigation Navigation => this;
        public string Url { get; private set; } = "about:blank";
        public string Title { get; private set; } = "";
        public string UserAgent { get; set; } = "";
        public IFrame MainFrame => this;
        public IBrowserPreferences Preferences => this;
        public object ContextMenuHandler { get; set; }
        public object DialogHandler { get; set; }
        public IHandler<ShowContextMenuParameters, ShowContextMenuResponse> ShowContextMenuHandler { get; set; }
        public IHandler<OpenPopupParameters> OpenPopupHandler { get; set; }
        public bool IsDisposed { get; private set; }

        public event EventHandler<TitleChangedEventArgs> TitleChanged;
        public event EventHandler<FaviconChangedEventArgs> FaviconChanged;
        public event EventHandler<LoadFinishedEventArgs> LoadFinished;
        public event EventHandler<EventArgs> Disposed;
        public event EventHandler<LoadStartedEventArgs> LoadStarted;
        public event EventHandler<NavigationStartedEventArgs> NavigationStarted;

        public Task<object> ExecuteJavaScript(string javaScript) => Task.FromResult<object>(null);

        public void SetCanRunJavaScriptWindowOpen(bool value) { }
        public IDictionary<string, string> GetExtraHeaders() => _headers;
        public void SetExtraHeaders(IDictionary<string, string> headers) => _headers = headers ?? new Dictionary<string, string>();

        public void LoadUrl(string url) => Load(url, url);
        public void LoadFile(string path) => Load(new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri, System.IO.Path.GetFileName(path));
        public void LoadHtml(string html) => Load("about:blank", "");
        public void StopLoading() { }

        private void Load(string url, string title)
        {
            Url = url;
            NavigationStarted?.Invoke(this, new NavigationStartedEventArgs(url));
            LoadStarted?.Invoke(this, new LoadStartedEventArgs());
            Title = title;
            TitleChanged?.Invoke(this, new TitleChangedEventArgs(title));
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs());
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Disposed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DotNetBrowser.Browser.Events
{
    public class TitleChangedEventArgs : EventArgs
    {
        public TitleChangedEventArgs(string title) { Title = title; }
        public string Title { get; }
    }

    public class FaviconChangedEventArgs : EventArgs
    {
        public string FaviconUrl { get; set; }
    }

    public class LoadFinishedEventArgs : EventArgs
    {
    }
}

namespace DotNetBrowser.Navigation
{
    public interface INavigation
    {
        void LoadUrl(string url);
        void LoadFile(string path);
        void LoadHtml(string html);
        void StopLoading();
        event EventHandler<LoadStartedEventArgs> LoadStarted;
        event EventHandler<NavigationStartedEventArgs> NavigationStarted;
    }
}

namespace DotNetBrowser.Navigation.Events
{
    public class LoadStartedEventArgs : EventArgs
    {
    }

    public class NavigationStartedEventArgs : EventArgs
    {
        public NavigationStartedEventArgs(string url) { Url = url; }
        public string Url { get; }
    }
}

namespace DotNetBrowser.Handlers
{
    public interface IHandler<in TParameters>
    {
        void Handle(TParameters parameters);
    }

    public interface IHandler<in TParameters, out TResult>
    {
        TResult Handle(TParameters parameters);
    }

    public class Handler<TParameters, TResult> : IHandler<TParameters, TResult>
    {
        private readonly Func<TParameters, TResult> _func;
        public Handler(Func<TParameters, TResult> func) { _func = func; }
        public TResult Handle(TParameters parameters) => _func(parameters);
    }
}

namespace DotNetBrowser.Browser.Handlers
{
    public class OpenPopupParameters
    {
        public IBrowser Browser { get; set; }
    }

    public class ShowContextMenuParameters
    {
    }

    public class ShowContextMenuResponse
    {
        public static ShowContextMenuResponse Close() => new ShowContextMenuResponse();
    }
}

namespace DotNetBrowser.Geometry
{
    public struct Rectangle
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}

namespace DotNetBrowser.Engine
{
    public interface IEngine : IDisposable
    {
        DotNetBrowser.Browser.IBrowser CreateBrowser();
    }
}
