using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Options.Views
{
    /// <summary>
    /// MenuView.xaml 的交互逻辑
    /// </summary>
    public partial class MenuView : UserControl
    {
        public MenuView()
        {
            // Creates SettingButton and its context menu from the XAML.
            InitializeComponent();
        }

        /// <summary>
        /// SettingButton's Click attribute in the XAML names this method, so it must keep this
        /// signature.
        /// </summary>
        private void IsHoverButton(object sender, RoutedEventArgs e)
        {
            SettingContextMenu.PlacementTarget = SettingButton;
            SettingContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Each item's Tag names the MenuViewModel entry it opens; the entry is called on this view's model.
        /// </summary>
        private void SettingMenuItemClick(object sender, RoutedEventArgs e)
        {
            var entry = (string)((MenuItem)sender).Tag;
            DataContext?.GetType().GetMethod(entry)?.Invoke(DataContext, null);
        }
    }
}
