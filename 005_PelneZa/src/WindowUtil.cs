using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace PelneZa
{
    /// <summary>
    /// 窗口的查找与弹出
    /// </summary>
    public static class WindowUtil
    {
        /// <summary>
        /// 第一个 DataContext 为 T 的已打开窗口，没有时为 null
        /// </summary>
        public static Tuple<Window, T> GetWindowDataContext<T>() where T : class
        {
            if (Application.Current == null)
                return null;
            foreach (Window window in Application.Current.Windows)
            {
                if (window.DataContext is T context)
                    return Tuple.Create(window, context);
            }
            return null;
        }

        /// <summary>
        /// 当前激活的窗口
        /// </summary>
        public static Window ActiveWindow => Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);

        /// <summary>
        /// 客户端的主窗口
        /// </summary>
        public static Window GetMainWindow() => GlobalInfo.MainWindow ?? Application.Current?.MainWindow;

        /// <summary>
        /// 已打开的该类型窗口，没有时为 null
        /// </summary>
        public static T GetWindow<T>() where T : Window => Application.Current?.Windows.OfType<T>().FirstOrDefault();

        /// <summary>
        /// 以主窗口为所有者模态显示窗口
        /// </summary>
        public static bool? ShowDialog(Window window)
        {
            var owner = GetMainWindow();
            if (owner != null && owner != window && owner.IsLoaded)
                window.Owner = owner;
            return window.ShowDialog();
        }

        /// <summary>
        /// 以对话框显示视图模型
        /// </summary>
        public static Task<bool?> ShowDialogAsync(object rootModel, IDictionary<string, object> settings = null)
        {
            var manager = GlobalInfo.WindowManager ?? IoC.Get<IWindowManager>();
            return manager.ShowDialogAsync(rootModel, null, settings);
        }

        /// <summary>
        /// 窗口的宽、高和标题
        /// </summary>
        public static IDictionary<string, object> CreateSettings(double width, double height, string title)
        {
            return new Dictionary<string, object>
            {
                { "Width", width },
                { "Height", height },
                { "Title", title },
                { "WindowStartupLocation", WindowStartupLocation.CenterOwner }
            };
        }
    }
}
