/*
 * Code-behind for a user control whose constructor only builds the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Panorama.Views
{
    /// <summary>
    /// DisplayView.xaml 的交互逻辑
    /// </summary>
    public partial class DisplayView : UserControl
    {
        public DisplayView()
        {
            InitializeComponent();
        }
    }
}
