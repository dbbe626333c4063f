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
        /// Runs on the tunnelling preview press, before the Button handles it, not on click.
        /// </summary>
        private void Setting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (DataContext as NewOnlineResViewModel)?.ShowSetting();
        }

        // Either view mode chosen switches the list to it.
        private void ViewModeClick(object sender, RoutedEventArgs e) => (DataContext as NewOnlineResViewModel)?.UpdateView();
    }
}
