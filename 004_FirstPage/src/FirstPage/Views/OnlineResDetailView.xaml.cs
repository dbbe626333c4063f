/*
 * Code-behind for a WPF user control: it loads the XAML layout and swallows mouse-wheel events.
 */
using FirstPage.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace FirstPage.Views
{
    /// <summary>
    /// OnlineResDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class OnlineResDetailView : UserControl
    {
        public OnlineResDetailView()
        {
            InitializeComponent();
        }

        private void ImageControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the routed wheel event handled keeps it from reaching ancestor handlers,
            // such as an enclosing scroll view.
            e.Handled = true;
        }
    }
}
