using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace PelneZa
{
    /// <summary>
    /// 窗口中查找元素和数据上下文（详情窗口用）
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// 窗口中有键盘焦点的元素的数据上下文；焦点不在窗口中时为窗口的数据上下文
        /// </summary>
        public static object FindDataContext(this Window window)
        {
            if (Keyboard.FocusedElement is FrameworkElement focused && Window.GetWindow(focused) == window)
                return focused.DataContext;
            return window.DataContext;
        }

        /// <summary>
        /// 可视树中名为 name 的 T 类型子元素；没有时为 null
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string name) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found && child is FrameworkElement element && element.Name == name)
                    return found;
                var result = FindChild<T>(child, name);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
