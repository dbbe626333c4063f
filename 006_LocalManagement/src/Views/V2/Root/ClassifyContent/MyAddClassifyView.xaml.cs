/*
 * Code-behind for a WPF user control whose content comes from its XAML.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Root.ClassifyContent
{
    /// <summary>
    /// MyAddClassifyView.xaml 的交互逻辑
    /// </summary>
    public partial class MyAddClassifyView : UserControl
    {
        public MyAddClassifyView()
        {
            // Builds the control's visual tree from its markup.
            InitializeComponent();
        }
    }
}
