using Caliburn.Micro;
using PelneZa;
using System;
using System.Collections.Generic;

namespace SyviLix.Implements
{
    /// <summary>
    /// Windows shared by id across the client (e.g. one activity page per place) and the error
    /// box the services show.
    /// </summary>
    public static class ShareInstance
    {
        static readonly Dictionary<string, ShareWindow> windows = new Dictionary<string, ShareWindow>();

        /// <summary>
        /// The window kept under this id, created on first use.
        /// </summary>
        public static ShareWindow GetWindow(string windowId)
        {
            lock (windows)
            {
                if (!windows.TryGetValue(windowId, out var window))
                    windows[windowId] = window = new ShareWindow(windowId);
                return window;
            }
        }

        /// <summary>
        /// Logs the error and shows its message under the given title.
        /// </summary>
        public static void ShowErrorMessageBox(string title, Exception ex)
        {
            GlobalInfo.Log.Error(title, ex);
            Execute.OnUIThread(() => TipService.Instance.ShowDialog(ex.Message, title));
        }
    }

    /// <summary>
    /// A browser window known by id: Show opens its Source page.
    /// </summary>
    public class ShareWindow
    {
        public ShareWindow(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public Uri Source { get; set; }

        public void Show()
        {
            IoC.Get<IBrowserService>().Open(Source.AbsoluteUri);
        }

        /// <summary>
        /// The browser engine here is a stand-in without developer tools, so there is nothing to open.
        /// </summary>
        public void DevTools()
        {
        }
    }
}
