/*
 * Code-behind for a WPF user control whose only job is loading the layout defined in its XAML.
 */
using FirstPage.ViewModels;
using System.Windows.Controls;

namespace FirstPage.Views
{
    /// <summary>
    /// ShareView.xaml 的交互逻辑
    /// </summary>
    public partial class ShareView : UserControl
    {
        public ShareView()
        {
            InitializeComponent();
        }
    }
}
