using System.Windows;
using System.Windows.Controls;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Filter;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// SearchHistoryView.xaml 的交互逻辑
    /// </summary>
    public partial class SearchHistoryView : UserControl
    {
        public SearchHistoryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 点击历史记录：以该词搜索
        /// </summary>
        private void Word_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is CommonModel word)
                (DataContext as SearchHistoryViewModel)?.ClickWord(word);
        }

        /// <summary>
        /// 删除历史记录
        /// </summary>
        private void DeleteWord_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is CommonModel word)
                (DataContext as SearchHistoryViewModel)?.DeleteWord(word);
        }
    }
}
