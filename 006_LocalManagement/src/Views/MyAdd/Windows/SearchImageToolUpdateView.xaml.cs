/*
 * Code-behind for a WPF user control whose constructor just builds the XAML-defined visual tree.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Windows
{
    /// <summary>
    /// SearchImageToolUpdateView.xaml 的交互逻辑
    /// </summary>
    public partial class SearchImageToolUpdateView : UserControl
    {
        public SearchImageToolUpdateView()
        {
            // Loads the compiled markup.
            InitializeComponent();
        }
    }
}
