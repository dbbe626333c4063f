/*
 * Code-behind for a WPF user control that only loads the layout defined in its XAML.
 */
using FirstPage.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FirstPage.Views {
    /// <summary>
    /// DownloadTipView.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadTipView : UserControl {
        public DownloadTipView() {
            InitializeComponent();
        }
    }
}
