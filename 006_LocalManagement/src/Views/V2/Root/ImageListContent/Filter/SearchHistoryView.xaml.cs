/*
 * Plain WPF user-control code-behind.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter
{
    /// <summary>
    /// SearchHistoryView.xaml 的交互逻辑
    /// </summary>
    public partial class SearchHistoryView : UserControl
    {
        public SearchHistoryView()
        {
            // Loads the XAML markup; without this call the control has no content and any named
            // element fields stay null.
            InitializeComponent();
        }
    }
}
