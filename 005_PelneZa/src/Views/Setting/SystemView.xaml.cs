using System.Windows;
using System.Windows.Controls;
using PelneZa.Options.ViewModels;

namespace PelneZa.Views.Setting
{
    /// <summary>
    /// SystemView.xaml 的交互逻辑
    /// </summary>
    public partial class SystemView : UserControl
    {
        public SystemView()
        {
            // Only loads the XAML-defined system settings layout.
            InitializeComponent();
        }

        /// <summary>
        /// Each check box saves its flag once the click has set it.
        /// </summary>
        private void DoNotLoadedExceptionScriptClick(object sender, RoutedEventArgs e) => (DataContext as SystemSettingsViewModel)?.DoNotLoadedExceptionScriptChecked();

        private void DoNotChangedUACClick(object sender, RoutedEventArgs e) => (DataContext as SystemSettingsViewModel)?.DoNotChangedUACChecked();
    }
}
