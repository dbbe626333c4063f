/*
 * Code-behind for a WPF user control; everything it shows is declared in its XAML, and it adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;
using LocalManagement.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent.Filter
{
    /// <summary>
    /// OnlineFilterView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlineFilterView : UserControl
    {
        public OnlineFilterView()
        {
            //加载Xaml
            InitializeComponent();
        }

    }
}
