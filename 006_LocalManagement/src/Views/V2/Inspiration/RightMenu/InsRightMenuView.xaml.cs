/*
 * Code-behind for another WPF user control, whose constructor only calls InitializeComponent to
 * build its XAML-declared content.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.V2.Inspiration.RightMenu
{
    /// <summary>
    /// InsRightMenuView.xaml 的交互逻辑
    /// </summary>
    public partial class InsRightMenuView : UserControl
    {
        public InsRightMenuView()
        {
            InitializeComponent();
        }
    }
}
