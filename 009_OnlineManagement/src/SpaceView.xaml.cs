using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// Interaction logic for SpaceView.xaml
    /// </summary>
    public partial class SpaceView : UserControl
    {
        public SpaceView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An entry ticked or unticked in the popup filters the list.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e) => (DataContext as SpaceViewModel)?.SelectSpace((PelneZa.Models.LightStyleResult)((FrameworkElement)sender).DataContext);
    }
}
