/*
 * Code-behind for a WPF user control whose layout is defined in markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.Download
{
    /// <summary>
    /// DownloadClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadClassifyView : UserControl
    {
        public DownloadClassifyView()
        {
            // Named elements from the markup exist only after this call.
            InitializeComponent();
        }
    }
}
