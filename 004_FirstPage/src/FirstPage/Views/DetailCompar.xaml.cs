using System.Windows.Controls;

namespace FirstPage.Views
{
    /// <summary>
    /// DetailCompar.xaml 的交互逻辑
    /// </summary>
    public partial class DetailComparView : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the list box from XAML; it must run before any named element
        /// is used.
        /// </summary>
        public DetailComparView()
        {
            InitializeComponent();
        }

        private void listbox_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        /// <summary>
        /// A row's 删除 takes that image off the compare list.
        /// </summary>
        private void DeleteItem_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            (DataContext as FirstPage.ViewModels.DetailComparViewModel)?.DeleteItem((PelneZa.Models.ComparData)((System.Windows.FrameworkElement)sender).DataContext);
        }
    }
}
