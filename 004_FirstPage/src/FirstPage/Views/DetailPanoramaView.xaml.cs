/*
 * Code-behind for a panorama detail user control; the constructor only loads the XAML-defined
 * content, with no further logic.
 */
using FirstPage.ViewModels;
using RalriLia.Shared.Model;
using Caliburn.Micro;
using System.Windows.Controls;
using System.Windows;

namespace FirstPage.Views
{
    /// <summary>
    /// DetailPanoramaView.xaml 的交互逻辑
    /// </summary>
    public partial class DetailPanoramaView : UserControl
    {
        public DetailPanoramaView()
        {
            InitializeComponent();
        }
    }
}
