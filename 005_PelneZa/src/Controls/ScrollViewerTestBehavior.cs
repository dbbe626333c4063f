/*
 * Accessors and a change callback for an attached VerticalOffset property. When its value changes
 * on a ScrollViewer, the viewer jumps to that offset without animation; on any other element the
 * value is only stored.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Controls
{
    public partial class ScrollViewerTestBehavior
    {
        public static void SetVerticalOffset(FrameworkElement target, double value)
        {
            target.SetValue(VerticalOffsetProperty, value);
        }

        public static double GetVerticalOffset(FrameworkElement target)
        {
            return (double)target.GetValue(VerticalOffsetProperty);
        }

        private static void OnVerticalOffsetPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is ScrollViewer scrollViewer)
            {
                scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
            }
        }
    }
}
