using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Filter;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// TagView.xaml 的交互逻辑
    /// </summary>
    public partial class TagView : UserControl
    {
        public TagView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 点击标签：筛选在选中状态切换之前执行（视图模型按点击前的状态计算）
        /// </summary>
        private void Item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is TagNode node)
                (DataContext as TagViewModel)?.ResListFilter(node);
        }

        /// <summary>
        /// 重命名框出现时：填入当前名称并获得焦点
        /// </summary>
        private void RenameBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue || !(sender is TextBox box) || !(box.DataContext is TagNode node))
                return;
            box.Text = node.Name;
            box.Focus();
            box.SelectAll();
        }

        /// <summary>
        /// 回车结束重命名
        /// </summary>
        private void RenameBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                return;
            e.Handled = true;
            EndRename(sender);
        }

        /// <summary>
        /// 失去焦点结束重命名
        /// </summary>
        private void RenameBox_LostFocus(object sender, RoutedEventArgs e)
        {
            EndRename(sender);
        }

        /// <summary>
        /// 结束重命名：交给节点的 EndRename（新标签添加、已有标签改名），只执行一次
        /// </summary>
        private static void EndRename(object sender)
        {
            if (!(sender is TextBox box) || !(box.DataContext is TagNode node) || !node.IsRename)
                return;
            node.IsRename = false;
            node.EndRename?.Invoke(box.Text);
        }
    }
}
