/*
 * WPF code-behind for the navigation control: the 收徒 click passes that string to
 * NavigationViewModel.Navigation, and does nothing when DataContext is another type.
 */
using System.Windows.Controls;

namespace FirstPage.Views.Start
{
    /// <summary>
    /// NavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class NavigationView : UserControl
    {
        public NavigationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The navigation's 收徒 entry.
        /// </summary>
        private void Apprentice_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as FirstPage.ViewModels.Start.NavigationViewModel)?.Navigation("收徒");
        }
    }
}
