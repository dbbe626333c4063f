using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Filter;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// RendererView.xaml 的交互逻辑
    /// </summary>
    public partial class RendererView : UserControl
    {
        public RendererView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 点击渲染器：筛选在选中状态切换之前执行（视图模型按点击前的状态计算）
        /// </summary>
        private void Item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is RendererNode node)
                (DataContext as RendererViewModel)?.ResListFilter(node);
        }
    }
}
