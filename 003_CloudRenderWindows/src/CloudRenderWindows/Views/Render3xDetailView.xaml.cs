/*
 * Code-behind for the detail view: the constructor only builds the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CloudRenderWindows.Views
{
    /// <summary>
    ///  Render3xDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class Render3xDetailView : UserControl
    {
        public Render3xDetailView()
        {
            InitializeComponent();
        }
    }
}
