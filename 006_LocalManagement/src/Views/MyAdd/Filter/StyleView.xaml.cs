using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Filter;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// StyleView.xaml 的交互逻辑
    /// </summary>
    public partial class StyleView : UserControl
    {
        public StyleView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 点击风格：筛选（或对话框中的单选）在选中状态切换之前执行
        /// </summary>
        private void Item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is CommonModel node)
                (DataContext as StyleViewModel)?.ResListFilter(node);
        }
    }
}
