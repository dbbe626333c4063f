/*
 * Keeps a URL for a Caliburn.Micro screen and, whenever it is set, raises change notification and
 * sends a script through the main window view model that navigates to it.
 */
using Caliburn.Micro;
using System.Web;

namespace FirstPage.ViewModels
{
    public class DetailPanoramaViewModel : Caliburn.Micro.Screen
    {
        private string _url;

        public DetailPanoramaViewModel(string url)
        {
            Url = url;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        public string Url
        {
            get => _url;

            set
            {
                Set(ref _url, value, "Url");

                // Escaping quotes and backslashes keeps the URL inside the JavaScript string
                // literal.
                var jsStr = $"window.chrometab.location.href = \"{HttpUtility.JavaScriptStringEncode(value)}\"";
                // When no main window instance exists, including during construction, navigation
                // is skipped.
                MainWindowViewModel.Instance?.ExecuteScript(jsStr);
            }
        }
    }
}
