/*
 * Plain WPF user-control code-behind.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter.Part
{
    /// <summary>
    /// SortView.xaml 的交互逻辑
    /// </summary>
    public partial class SortView : UserControl
    {
        public SortView()
        {
            // Loads the compiled XAML; without this call the control stays empty.
            InitializeComponent();
        }
    }
}
