/*
 * Once loaded, replaces this ScrollViewer's ScrollInfo with a ScrollInfoAdapter constructed around
 * the original ScrollInfo.
 */
using System.Windows.Controls;
using System.Windows;

namespace MImageWaterfallView.Tools
{
    public class SmoothScrollViewer : ScrollViewer
    {
        public SmoothScrollViewer()
        {
            Loaded += BehavioredScrollViewer_Loaded;
        }

        private void BehavioredScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollInfo = new ScrollInfoAdapter(ScrollInfo);
        }
    }
}
