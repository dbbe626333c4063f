using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OnlineManagement
{
    /// <summary>
    /// NewOnlineResView.xaml 的交互视图
    /// </summary>
    public partial class NewOnlineResView : UserControl
    {
        public NewOnlineResView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs on the button's Click, once the press has ended, so the popup it opens keeps the mouse.
        /// </summary>
        private void Setting_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            (DataContext as NewOnlineResViewModel)?.ShowSetting();
        }

        // Either view mode chosen switches the list to it.
        private void ViewModeClick(object sender, RoutedEventArgs e) => (DataContext as NewOnlineResViewModel)?.UpdateView();
    }
}
