using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// EnterpriseTransferStorageView.xaml 的交互逻辑
    /// </summary>
    public partial class EnterpriseTransferStorageView : UserControl
    {
        public EnterpriseTransferStorageView()
        {
            // Builds the buttons, which Caliburn.Micro wires by name to view-model actions.
            InitializeComponent();
        }

        /// <summary>
        /// A folder button hands the path it sets (its Tag) to the model's folder choice.
        /// </summary>
        private void FolderClick(object sender, RoutedEventArgs e) => (DataContext as ViewModels.EnterpriseTransferStorageViewModel)?.ShowFolderBrowserDialog((string)((FrameworkElement)sender).Tag);
    }
}
