/*
 * Code-behind for a WPF user control with only construction logic.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.DynamicContent
{
    /// <summary>
    /// CloudDiskView.xaml 的交互逻辑
    /// </summary>
    public partial class CloudDiskView : UserControl
    {
        public CloudDiskView()
        {
            // Builds the control from its markup.
            InitializeComponent();
        }
    }
}
