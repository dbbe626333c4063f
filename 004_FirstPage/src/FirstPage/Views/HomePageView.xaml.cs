using System.Windows;
using System.Windows.Controls;
using FirstPage.ViewModels;
using PelneZa.Models;

namespace FirstPage.Views
{
    /// <summary>
    /// The home page's resource list (HomePageViewModel loads it when this view is loaded); a
    /// clicked item opens its detail.
    /// </summary>
    public partial class HomePageView : UserControl
    {
        public HomePageView()
        {
            InitializeComponent();
        }

        private void Item_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as HomePageViewModel)?.OpenDetail((ResDto)((FrameworkElement)sender).DataContext);
        }
    }
}
