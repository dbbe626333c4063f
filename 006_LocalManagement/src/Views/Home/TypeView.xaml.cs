/*
 * Markup-defined WPF user control whose code-behind only loads its layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.Home
{
    /// <summary>
    /// TypeView.xaml 的交互逻辑
    /// </summary>
    public partial class TypeView : UserControl
    {
        public TypeView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
