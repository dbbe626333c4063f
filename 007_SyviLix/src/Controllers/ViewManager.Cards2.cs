using Caliburn.Micro;
using System.Windows;

namespace SyviLix.Controllers
{
    public static partial class ViewManager
    {
        /// <summary>
        /// 以 viewModel 为数据新开一个 TView 弹窗
        /// </summary>
        public static void TryShowWindowOfPopUp<TView>(object viewModel) where TView : Window, new()
        {
            var view = new TView { DataContext = viewModel };
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
                view.Owner = Application.Current.MainWindow;
            (viewModel as IViewAware)?.AttachView(view);
            view.Show();
        }
    }
}
