/*
 * Code-behind for a user control that reacts to pointer input: hovering over the search element
 * makes it fully opaque, pressing on the search box opens the popup, and scrolling inside the
 * control calls Hide on that popup.
 */
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelneZa.Views
{
    /// <summary>
    /// DetailRecommendView.xaml 的交互逻辑
    /// </summary>
    public partial class DetailRecommendImageView : UserControl
    {
        public DetailRecommendImageView()
        {
            InitializeComponent();
        }

        private void search_MouseEnter(object sender, MouseEventArgs e)
        {
            // Nothing in this class lowers the opacity again after it is set to 1.
            this.search.Opacity = 1;
        }
        private void searchBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.popup.IsOpen = true;
        }
        private void UserControl_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            this.popup.Hide();
        }
    }
}
