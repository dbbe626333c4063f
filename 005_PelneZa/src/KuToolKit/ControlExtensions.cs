using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace KuToolKit.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// 列表内部的 ScrollViewer（可视树中的第一个），没有时为 null
        /// </summary>
        public static ScrollViewer GetScrollViewer(this ListBox listBox) => FindChild<ScrollViewer>(listBox);

        private static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                return null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                    return match;
                var found = FindChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
