/*
 * Code-behind for a WPF user control whose content is all declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Inspiration.Windows
{
    /// <summary>
    /// EditInspirationView.xaml 的交互逻辑
    /// </summary>
    public partial class EditInspirationView : UserControl
    {
        public EditInspirationView()
        {
            // Creates the declared elements.
            InitializeComponent();
        }
    }
}
