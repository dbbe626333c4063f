/*
 * Code-behind for a WPF user control with no logic beyond construction.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.Collect
{
    /// <summary>
    /// SelectCollectFolderView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectCollectFolderView : UserControl
    {
        public SelectCollectFolderView()
        {
            // Loads the control's XAML-defined content.
            InitializeComponent();
        }
    }
}
