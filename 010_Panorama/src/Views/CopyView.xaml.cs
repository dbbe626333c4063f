/*
 * Code-behind for CopyView; its constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Panorama.Views
{
    /// <summary>
    /// CopyView.xaml 的交互逻辑
    /// </summary>
    public partial class CopyView : UserControl
    {
        public CopyView()
        {
            InitializeComponent();
        }
    }
}
