/*
 * Code-behind for a user control that opens its popup from a mouse-enter handler and closes it
 * from a left-button-up handler, so hovering shows the popup and a click dismisses it.
 */
using PelneZa.ViewModels.Detail;
using  System.Windows;
using  System.Windows.Controls;
using  System.Windows.Input;

namespace PelneZa.Views.Detail
{
    /// <summary>
    /// DetailAppendSearchView.xaml 的交互逻辑
    /// </summary>
    public partial class DetailAppendSearchView : UserControl
    {
        public DetailAppendSearchView()
        {
            this.InitializeComponent();
        }

        private void search_MouseEnter(object sender, MouseEventArgs e)
        {
            popup.IsOpen = true;
        }

        private void popup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            popup.IsOpen = false;
        }
    }
}
