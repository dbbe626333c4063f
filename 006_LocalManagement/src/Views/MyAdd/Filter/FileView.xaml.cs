using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Filter
{
    /// <summary>
    /// FileView.xaml 的交互逻辑
    /// </summary>
    public partial class FileView : UserControl
    {
        public FileView()
        {
            InitializeComponent();
        }
    }
}
