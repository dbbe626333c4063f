using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace App.Scrolling
{
    // Stand-ins for the obfuscator's call proxies ScrollAssist goes through. Each forwards to the
    // WPF member its call site reads as (pointer position, its vertical coordinate, scroll offset,
    // element height, scrolling, visual-tree children); the token arguments select nothing.

    internal static class PointTransformer
    {
        public const int P0BGkBRnXZ = 0;

        /// <summary>The pointer position of the drag/mouse event relative to the element.</summary>
        public static Point WhEkt0agJ(object eventArgs, IInputElement relativeTo, int token)
        {
            if (eventArgs is DragEventArgs drag)
            {
                return drag.GetPosition(relativeTo);
            }
            return ((System.Windows.Input.MouseEventArgs)eventArgs).GetPosition(relativeTo);
        }
    }

    internal static class SplitPane
    {
        public const int Vertical = 1;

        /// <summary>The vertical coordinate of the point.</summary>
        public static double WhEkt0agJ(ref Point point, int axis)
        {
            return point.Y;
        }
    }

    internal static class ReportBuilder
    {
        public const int Title = 0;

        public const int Chapter = 1;

        /// <summary>Title: a scroll viewer's vertical offset; Chapter: an element's rendered height.</summary>
        public static double WhEkt0agJ(object element, int which)
        {
            return which == Title ? ((ScrollViewer)element).VerticalOffset : ((FrameworkElement)element).ActualHeight;
        }
    }

    internal static class Command
    {
        public const int Cut = 0;

        /// <summary>Scrolls the viewer to the vertical offset.</summary>
        public static void WhEkt0agJ(ScrollViewer viewer, double offset, int token)
        {
            viewer.ScrollToVerticalOffset(offset);
        }
    }

    internal static class CommandPalette
    {
        public const int Commands = 0;

        /// <summary>The number of visual children.</summary>
        public static int WhEkt0agJ(DependencyObject element, int token)
        {
            return VisualTreeHelper.GetChildrenCount(element);
        }
    }

    internal static class VisualTreeChildren
    {
        public const int YskG3ul7go = 0;

        /// <summary>The visual child at the index.</summary>
        public static DependencyObject WhEkt0agJ(DependencyObject element, int index, int token)
        {
            return VisualTreeHelper.GetChild(element, index);
        }
    }
}
