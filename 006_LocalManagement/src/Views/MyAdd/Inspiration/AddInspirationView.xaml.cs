/*
 * Code-behind for a WPF user control whose whole layout comes from its XAML.
 */
using MImageWaterfallView;
using System.Windows;
using System.Windows.Controls;

namespace LocalManagement.Views.MyAdd.Inspiration
{
    /// <summary>
    /// AddInspirationView.xaml 的交互逻辑
    /// </summary>
    public partial class AddInspirationView : UserControl
    {
        public AddInspirationView()
        {
            // Builds the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
