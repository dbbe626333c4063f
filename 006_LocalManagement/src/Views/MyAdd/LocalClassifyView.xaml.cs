using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// LocalClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class LocalClassifyView : UserControl
    {
        public LocalClassifyView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 是否需要滚动到最左侧
        /// 在下一次滚动变化时生效，生效后自动复位
        /// </summary>
        public bool IsScrollToLeft { get; set; }

        /// <summary>
        /// 滚动变化
        /// 若需要滚动到最左侧，则复位标志并把水平偏移设为 0
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollWin1_LayoutUpdated(object sender, ScrollChangedEventArgs e)
        {
            if (!IsScrollToLeft) return;

            // The flag is cleared before scrolling, so the ScrollChanged raised by the offset
            // change returns early instead of scrolling again.
            IsScrollToLeft = false;
            // If the sender is not a ScrollViewer, the request is still consumed and nothing
            // scrolls.
            if (sender is ScrollViewer scrollViewer)
            {
                scrollViewer.ScrollToHorizontalOffset(0);
            }
        }

        /// <summary>
        /// 重命名框出现时：填入当前名称并获得焦点
        /// </summary>
        private void RenameBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue || !(sender is TextBox box) || !(box.DataContext is TreeNode node))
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
        /// 结束重命名：交给节点的 EndRename（新节点创建、已有节点改名），只执行一次
        /// </summary>
        private static void EndRename(object sender)
        {
            if (!(sender is TextBox box) || !(box.DataContext is TreeNode node) || !node.IsRename)
                return;
            node.IsRename = false;
            node.EndRename?.Invoke(box.Text);
        }
    }
}
