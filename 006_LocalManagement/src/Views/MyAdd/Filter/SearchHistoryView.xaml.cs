using System.Windows.Controls;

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
    }
}
