using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Filter;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// TagsView.xaml 的交互逻辑
    /// </summary>
    public partial class TagsView : UserControl
    {
        public TagsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 点击标签：记下被点击的标签（快捷键按它操作），选中状态随后切换
        /// </summary>
        private void Item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is TagNode node)
                (DataContext as TagsViewModel)?.ResListFilter(node);
        }
    }
}
