/*
 * Code-behind for a detail view that moves a scroll bar grid when a scroll viewer's scroll state
 * changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.Detail
{
    public partial class DetailView : UserControl
    {
        public DetailView()
        {
            InitializeComponent();
        }

        private void IgnoreMouseScrollEvent(object sender, ScrollChangedEventArgs e)
        {
            var ScrollView = e.OriginalSource as ScrollViewer;
            // Ignores scroll events from sources that are not ScrollViewers.
            if (ScrollView == null) return;
            // A viewer 300 high gives ScrollBarGrid a top margin of 300.
            ScrollBarGrid.Margin = new Thickness(0, ScrollView.ActualHeight, 0, 0);
        }
    }
}
