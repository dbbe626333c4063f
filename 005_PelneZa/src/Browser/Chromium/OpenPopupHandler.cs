/*
 * Shows each Chromium popup in its own 800x800 WPF window, built on the application's UI
 * dispatcher. The window hosts the popup browser and takes its title from it. Closing the window
 * disposes the browser, and disposing the browser closes the window.
 */
using DotNetBrowser.Browser;
using DotNetBrowser.Browser.Handlers;
using DotNetBrowser.Geometry;
using DotNetBrowser.Handlers;
using DotNetBrowser.Wpf;
using System.Windows;


namespace PelneZa.Browser.Chromium
{
    public class OpenPopupHandler : IHandler<OpenPopupParameters>
    {

        /// <summary>
        /// Read on each access, so it always uses the current application's dispatcher.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher => System.Windows.Application.Current.Dispatcher;



        public OpenPopupHandler(FrameworkElement parentElement)
        {
        }


        public void Handle(OpenPopupParameters parameters)
        {
            // Invoke waits until the window exists, because WPF objects must be created on the UI
            // thread.
            _dispatcher.Invoke(() =>
            {
                var popup = parameters.Browser;

                var window = new System.Windows.Window
                {
                    Height = 800,
                    Width = 800,
                    Content = new BrowserView(popup)//the native control BrowserView is used to browse content
                };

                // Every context-menu request is answered with Close, so the popup shows no menu.
                popup.ShowContextMenuHandler = new Handler<ShowContextMenuParameters, ShowContextMenuResponse>(p => ShowContextMenuResponse.Close());

                window.Closed += (sender, args) => popup.Dispose();

                window.Show();

                popup.TitleChanged += (sender, e) =>
                {
                    // The title is set through the dispatcher, because the window may only be
                    // changed on the UI thread.
                    _dispatcher.Invoke(() => window.Title = e.Title);
                };

                popup.Disposed += (a, b) => _dispatcher.Invoke(() => window.Close());


            });
        }

        private void HandleBoundsChanged(IBrowser a, Rectangle b)
        {

        }
    }
}
