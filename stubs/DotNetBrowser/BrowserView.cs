// Plain stand-in for DotNetBrowser's WPF view (no browser engine here): shows the address the browser is at.
using System.Windows.Controls;
using DotNetBrowser.Browser;

namespace DotNetBrowser.Wpf
{
    public class BrowserView : ContentControl
    {
        public BrowserView() { }

        public BrowserView(IBrowser browser)
        {
            InitializeFrom(browser);
        }

        public IBrowser Browser { get; private set; }

        public void InitializeFrom(IBrowser browser)
        {
            Browser = browser;
            Content = new TextBlock { Text = browser?.Url };
        }
    }
}
