/*
 * Code-behind for a user control that opens its popup when an image is pressed and calls Hide on
 * that popup when the control itself receives a mouse press.
 */
using Caliburn.Micro;
using PelneZa.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelneZa.Views
{
    /// <summary>
    /// ImageShowMangagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ImageShowMangagerView : UserControl
    {
        public ImageShowMangagerView()
        {
            InitializeComponent();
        }
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.popup.IsOpen = true;
        }
        /// <summary>
        /// Taking RoutedEventArgs lets this handler be attached to mouse-press events, since their
        /// argument type derives from it.
        /// </summary>
        private void UserControl_MouseDown(object sender, RoutedEventArgs e)
        {
            this.popup.Hide();
        }
    }
}
