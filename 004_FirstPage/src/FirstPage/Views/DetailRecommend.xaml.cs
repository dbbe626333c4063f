/*
 * Code-behind for a user control that does no more than build the content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FirstPage.Views
{
    /// <summary>
    /// DetailRecommendView.xaml 的交互逻辑
    /// </summary>
    public partial class DetailRecommendView : UserControl
    {
        public DetailRecommendView()
        {
            // Must run before any element named in the XAML is used.
            InitializeComponent();
        }

        private void searchBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void search_MouseUp(object sender, MouseEventArgs e)
        {
        }
    }
}
