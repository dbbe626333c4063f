/*
 * Code-behind for another WPF user control with no logic beyond building its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// EditInspirationNameView.xaml 的交互逻辑
    /// </summary>
    public partial class EditInspirationNameView : UserControl
    {
        public EditInspirationNameView()
        {
            // Skipping this call leaves the control empty.
            InitializeComponent();
        }
    }
}
