using System.Windows;
using System.Windows.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// View of AtmosphereViewModel (the filter popup of an online resource tab).
    /// </summary>
    public partial class AtmosphereView : UserControl
    {
        public AtmosphereView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An entry ticked or unticked in the popup filters the list.
        /// </summary>
        private void Item_Click(object sender, RoutedEventArgs e) => (DataContext as AtmosphereViewModel)?.SelectAtmosphere((PelneZa.Models.LightStyleResult)((FrameworkElement)sender).DataContext);
    }
}
