using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement.Views
{
    /// <summary>
    /// Interaction logic for ColorView.xaml
    /// </summary>
    public partial class ColorView : UserControl
    {
        /// <summary>
        /// Only initializes the XAML: the button opening the colour popup, the colour chosen, the popup.
        /// </summary>
        public ColorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A colour picked filters the tab's list: the tab (NewOnlineResViewModel) is the DataContext of
        /// the element hosting this view.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e)
        {
            var color = (ViewModels.ColorInfo)((FrameworkElement)sender).DataContext;
            ((Parent as FrameworkElement)?.DataContext as NewOnlineResViewModel)?.FitterColor(color.Id, color.Name);
        }
    }
}
