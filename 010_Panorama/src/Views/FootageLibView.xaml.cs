using System.Windows;
using System.Windows.Controls;

namespace Panorama.Views
{
    /// <summary>
    /// FootageLibView.xaml 的交互逻辑
    /// </summary>
    public partial class FootageLibView : UserControl
    {
        /// <summary>
        /// Caliburn.Micro binds the list box and buttons by their x:Name to view-model members.
        /// </summary>
        public FootageLibView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A footage item ticked or unticked is chosen or dropped for the composite.
        /// </summary>
        private void FootageClick(object sender, RoutedEventArgs e) => (DataContext as ViewModels.FootageLibViewModel)?.FootageClick((Models.Footage)((FrameworkElement)sender).DataContext);

        private void RemoveFootageClick(object sender, RoutedEventArgs e) => (DataContext as ViewModels.FootageLibViewModel)?.RemoveFootage((Models.Footage)((FrameworkElement)sender).DataContext);

        // A scroll near the bottom of the list loads the next 20.
        private void FootageScroll(object sender, ScrollChangedEventArgs e) => (DataContext as ViewModels.FootageLibViewModel)?.PanoramaListBoxScroll(e);
    }
}
