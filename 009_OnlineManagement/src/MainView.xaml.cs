using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OnlineManagement
{
    /// <summary>
    /// View of the module's root, MainViewModel.
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A tab chosen opens its list; its Tag is the DataType of the tab.
        /// </summary>
        private void TabChosen(object sender, MouseButtonEventArgs e) => (DataContext as MainViewModel)?.Activate(int.Parse((string)((FrameworkElement)sender).Tag));
    }
}
