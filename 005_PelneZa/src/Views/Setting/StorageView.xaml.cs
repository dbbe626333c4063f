using System.Windows;
using System.Windows.Controls;
using PelneZa.Options.ViewModels;

namespace PelneZa.Views.Setting
{
    public partial class StorageView : UserControl
    {

        /// <summary>
        /// This field is never assigned here, so it stays null.
        /// </summary>
        private static StorageView _Instance = null;
        public StorageView()
        {
            // Only loads the XAML-defined storage settings layout.
            InitializeComponent();
        }

        /// <summary>
        /// A drive's check box, once toggled, hands that drive to the model.
        /// </summary>
        private void DiskCheckClick(object sender, RoutedEventArgs e) => (DataContext as StorageSettingsViewModel)?.DriveChecked((DiskData)((FrameworkElement)sender).DataContext);

        /// <summary>
        /// A drive's button opens its storage folder.
        /// </summary>
        private void StoragePathClick(object sender, RoutedEventArgs e) => (DataContext as StorageSettingsViewModel)?.ShowStoragePath((DiskData)((FrameworkElement)sender).DataContext);
    }
}
