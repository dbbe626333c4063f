/*
 * Caliburn.Micro screen that holds a URL given at construction.
 */
using Caliburn.Micro;

namespace PelneZa.ViewModels
{
    public class ActivityBrowserViewModel : Screen
    {
        public string Url { get; set; }

        public ActivityBrowserViewModel(string url)
        {
            Url = url;

        }
    }
}
