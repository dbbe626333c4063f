/*
 * Code-behind for a WPF user control that adds no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Inspiration
{
    /// <summary>
    /// ExportInspirationView.xaml 的交互逻辑
    /// </summary>
    public partial class ExportInspirationView : UserControl
    {
        public ExportInspirationView()
        {
            // Builds the elements declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
