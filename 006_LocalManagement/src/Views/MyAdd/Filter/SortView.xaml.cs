using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// SortView.xaml 的交互逻辑
    /// </summary>
    public partial class SortView : UserControl
    {
        public SortView()
        {
            InitializeComponent();
        }
    }
}
