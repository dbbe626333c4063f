using FirstPage.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FirstPage.Views {
    /// <summary>
    /// ImageSearchView.xaml 的交互逻辑
    /// </summary>
    public partial class ImageSearchView : UserControl {
        public ImageSearchView() {
            InitializeComponent();
            Loaded += ImageSearchView_Loaded;
        }

        /// <summary>
        /// Focus is set once the view has loaded, since an element must be in the visual tree to
        /// take focus.
        /// </summary>
        private void ImageSearchView_Loaded(object sender, RoutedEventArgs e) {
            grid1.Focus();
        }

        /// <summary>
        /// A picture dropped on the window is searched by.
        /// </summary>
        private void grid1_Drop(object sender, DragEventArgs e) {
            (DataContext as ImageSearchViewModel)?.PathGrid_OnDrop(sender, e);
        }
    }
}
