/*
 * Code-behind with no logic beyond loading its XAML; all behaviour is left to bindings on the
 * DataContext.
 */
using System.Windows.Controls;
using LocalManagement.ViewModels.MyAdd.Batch;

namespace LocalManagement.Views.MyAdd.Batch
{
    /// <summary>
    /// CommonBatchAddView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonBatchAddView : UserControl
    {
        public CommonBatchAddView()
        {
            InitializeComponent();
        }


    }
}
