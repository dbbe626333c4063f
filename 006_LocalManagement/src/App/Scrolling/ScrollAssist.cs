/*
 * Finds the first ScrollViewer in the given control's visual tree and scrolls it 10 units up or
 * down when the drag pointer is within 10 units of the control's top or bottom edge.
 */
namespace App.Scrolling {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// 指针靠近左右边缘时自动滚动
    /// </summary>
    internal abstract class ScrollAssist {
        /// <summary>
        /// 滚动控制
        /// </summary>
        public static void AutoScrollToPointer(object e, object i) {
            if (e == null) return;
            ScrollViewer? t = FindChild<ScrollViewer>(e);
            if (t == null) return;
            // The position is relative to the control, so Y counts from its top edge. A cast
            // throws unless i is a DragEventArgs.
            Point s = ((DragEventArgs)i).GetPosition((IInputElement)e);
            double r = s.Y;
            if (r < 10d) {
                t.ScrollToVerticalOffset(t.VerticalOffset - 10d);
            }
            else if (r > ((FrameworkElement)e).ActualHeight - 10d) {
                t.ScrollToVerticalOffset(t.VerticalOffset + 10d);
            }
        }

        /// <summary>
        ///  递归获取指定类型的子控件
        /// </summary>
        /// <typeparam name="T">子控件类型</typeparam>
        private static T? FindChild<T>(object? e) where T : DependencyObject {
            if (e == null) return null;
            //遍历元素的子控件
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount((DependencyObject)e); i++) {
                DependencyObject? o = VisualTreeHelper.GetChild((DependencyObject)e, i);
                if (o != null && o is T) return (T)o;
                T? r = FindChild<T>(o);
                if (r != null) return r;
            }
            return null;
        }
    }
}
