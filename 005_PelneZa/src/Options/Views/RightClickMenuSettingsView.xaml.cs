using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// RightClickMenuSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class RightClickMenuSettingsView : UserControl
    {
        public RightClickMenuSettingsView()
        {
            // Builds the named controls that Caliburn.Micro binds to the view model by name.
            InitializeComponent();
        }

        /// <summary>
        /// 卸载: runs the model's UnInstallCommand when it can (the command never tells when that changes).
        /// </summary>
        private void UnInstallClick(object sender, RoutedEventArgs e)
        {
            var command = (DataContext as ViewModels.RightClickMenuSettingsViewModel)?.UnInstallCommand;
            if (command?.CanExecute(null) == true)
                command.Execute(null);
        }
    }
}
