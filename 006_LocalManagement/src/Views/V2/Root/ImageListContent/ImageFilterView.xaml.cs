/*
 * Code-behind for a WPF user control whose content is defined entirely in its XAML, which the
 * constructor loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Controls;

namespace LocalManagement.Views.V2.Root.ImageListContent
{
    /// <summary>
    /// ImageFilterView.xaml 的交互逻辑
    /// </summary>
    public partial class ImageFilterView : UserControl
    {
        public ImageFilterView()
        {
            // Loads the compiled XAML markup, so named elements exist only after this call.
            this.InitializeComponent();
        }
    }
}
