/*
 * Code-behind whose two handlers open the popup when the pointer enters and close it when the left
 * button is released.
 */
using  System.Windows;
using  System.Windows.Controls;
using  System.Windows.Input;
using PelneZa.Views.ImagePanel;

namespace PelneZa.Views.Detail
{
    /// <summary>
    /// ResDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ResDetailView : UserControl
    {
        public ResDetailView()
        {
            this.InitializeComponent();
        }

        private void search_MouseEnter(object sender, MouseEventArgs e)
        {
            this.popup.IsOpen = true;
        }

        private void popup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.popup.IsOpen = false;
        }
    }


}
