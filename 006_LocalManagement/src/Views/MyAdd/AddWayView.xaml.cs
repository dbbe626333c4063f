/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// AddWayView.xaml 的交互逻辑
    /// </summary>
    public partial class AddWayView : UserControl
    {
        public AddWayView()
        {
            InitializeComponent();
        }
    }
}
