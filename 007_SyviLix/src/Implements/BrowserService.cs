using Caliburn.Micro;
using DotNetBrowser.Browser;
using PelneZa;
using SyviLix.ViewModels.Browser;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace SyviLix.Implements
{
    /// <summary>
    /// Opens web pages for the modules: in a browser window, a browser dialog, or the system
    /// browser.
    /// </summary>
    public class BrowserService : IBrowserService
    {
        public void Open(string url, object script = null)
        {
            _ = IoC.Get<IWindowManager>().ShowWindowAsync(new BrowserViewModel(url, script));
        }

        /// <summary>
        /// Opens the page only once a user is signed in.
        /// </summary>
        public async void OpenWithSignin(string url, object script = null)
        {
            if (await IoC.Get<ISigninService>().EnsureSignin())
            {
                Execute.OnUIThread(() => Open(url, script));
            }
        }

        public void OpenWithPopup(IBrowser browser)
        {
            _ = IoC.Get<IWindowManager>().ShowWindowAsync(new BrowserViewModel(browser));
        }

        public async Task<bool> OpenWithDialog(string title, string url, double width, double height, object script = null)
        {
            var settings = new Dictionary<string, object> { { "Width", width }, { "Height", height } };
            return await IoC.Get<IWindowManager>().ShowDialogAsync(new DialogBrowserViewModel(title, url, script), null, settings) == true;
        }

        public void OpenWhitSystemBrowser(string url, bool cycle = false)
        {
            // An address left unset (e.g. an empty CustomerServiceUrl) has nothing to open.
            if (string.IsNullOrEmpty(url))
                return;
            Process.Start(url);
        }
    }
}
