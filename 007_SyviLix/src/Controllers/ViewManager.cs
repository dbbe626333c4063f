using Caliburn.Micro;
using PelneZa;
using System.Linq;
using System.Windows;

namespace SyviLix.Controllers
{
    /// <summary>
    /// 提示与窗口
    /// </summary>
    public static class ViewManager
    {
        /// <summary>
        /// 居中提示一条消息
        /// </summary>
        public static void ShowMessageBox(string message) => GlobalInfo.Tip.ShowCenterTip(message);

        /// <summary>
        /// 只开一个 T 窗口：已打开时激活它，否则新建并显示
        /// </summary>
        public static T EnsureWindowOfOnly<T>() where T : Window, new()
        {
            var window = Application.Current.Windows.OfType<T>().FirstOrDefault() ?? new T();
            window.Show();
            window.Activate();
            return window;
        }

        /// <summary>
        /// 以 viewModel 为数据新开一个 TView 弹窗
        /// </summary>
        public static void TryShowWindowOfPopUp<TView>(object viewModel) where TView : Window, new()
        {
            var view = new TView();
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
                view.Owner = Application.Current.MainWindow;
            ViewModelBinder.Bind(viewModel, view);
            view.Show();
        }
    }
}
