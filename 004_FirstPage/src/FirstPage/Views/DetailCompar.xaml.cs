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
    }
}
