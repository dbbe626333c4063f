using System.Windows;
using System.Windows.Controls;
using Panorama.Business;
using Panorama.ViewModels;

namespace Panorama.Views
{
    /// <summary>
    /// One panorama of the list (PanoramaViewModel); its copy and delete are the list's (MainViewModel).
    /// </summary>
    public partial class PanoramaView : UserControl
    {
        public PanoramaView()
        {
            InitializeComponent();
        }

        // Publishing to official takes the check box, which it turns back when the request fails.
        private void PublishOfficialClick(object sender, RoutedEventArgs e) => (DataContext as PanoramaViewModel)?.PulishToOfficial((CheckBox)sender);

        private void CopyClick(object sender, RoutedEventArgs e) => (InstanceUtilities.MainWindow?.DataContext as MainViewModel)?.CopyPackage(DataContext as PanoramaViewModel);

        private void DeleteClick(object sender, RoutedEventArgs e) => (InstanceUtilities.MainWindow?.DataContext as MainViewModel)?.DeletePanoramaFromServer(DataContext as PanoramaViewModel);
    }
}
