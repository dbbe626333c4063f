/*
 * Code-behind that only loads the XAML markup; the view's behaviour comes from its bindings and
 * DataContext.
 */
using System.Windows.Controls;
using LocalManagement.ViewModels.MyAdd.Batch;

namespace LocalManagement.Views.MyAdd.Batch
{
    /// <summary>
    /// BatchAddView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchAddView : UserControl
    {
        public BatchAddView()
        {
            InitializeComponent();
        }
    }
}
