using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Batch
{
    /// <summary>
    /// BatchAddSureView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchAddSureView : UserControl
    {
        /// <summary>
        /// Caliburn.Micro binds these controls by x:Name, so names must match the view model.
        /// </summary>
        public BatchAddSureView()
        {
            InitializeComponent();
        }
    }
}
