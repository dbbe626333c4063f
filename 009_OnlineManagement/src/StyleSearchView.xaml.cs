using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// Interaction logic for StyleSearchView.xaml
    /// </summary>
    public partial class StyleSearchView : UserControl
    {
        public StyleSearchView()
        {
            // Loads the markup; the popup field stays null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// An entry ticked or unticked in the popup filters the list.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e) => (DataContext as StyleSearchViewModel)?.SelectStyle((PelneZa.Models.ModelStyleResult)((FrameworkElement)sender).DataContext);
    }
}
