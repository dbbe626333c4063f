/*
 * Code-behind that just loads the XAML markup; any upload behaviour lives in bindings to its
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using LocalManagement.ViewModels.MyAdd.Cloud;

namespace LocalManagement.Views.MyAdd.Cloud
{
    /// <summary>
    /// UploadLocalResView.xaml 的交互逻辑
    /// </summary>
    public partial class UploadLocalResView : UserControl
    {
        public UploadLocalResView()
        {
            InitializeComponent();
        }


    }
}
