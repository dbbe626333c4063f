using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Cloud
{
    /// <summary>
    /// DownloadLocalResView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadLocalResView : UserControl
    {
        public DownloadLocalResView()
        {
            InitializeComponent();
        }
    }
}
