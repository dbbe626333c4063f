/*
 * Wires the view's events to its popup and search box, and passes scroll changes to the
 * MainViewModel held in DataContext only once the view is scrolled away from the top.
 */
using FirstPage.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FirstPage.Views {
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl {
        public MainView() {
            InitializeComponent();
        }

        private void ScrollViewer_OnScrollChanged(object sender, ScrollChangedEventArgs e) {
            if((sender as ScrollViewer).VerticalOffset != 0) {
                var vm = DataContext as MainViewModel;
                vm.ScrollViewer_OnScrollChanged(sender, e);
            }
        }

        private void search_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            popup.IsOpen = true;
            // StaysOpen keeps the popup open when focus moves elsewhere.
            popup.StaysOpen = true;
            // Selecting the existing text lets new typing replace it.
            searchBox.SelectAll();
        }

        private void search_MouseEnter(object sender, MouseEventArgs e) {
            // Leaves the popup open while it is being dragged.
            if(!popup.IsDragging) {
                popup.IsOpen = false;
            }
        }



        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
        }


    }
}
