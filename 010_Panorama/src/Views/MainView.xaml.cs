/*
 * Code-behind for the main user control that registers itself in a static slot and passes filter,
 * keyword, select-all and scroll events from its XAML to the MainViewModel set as DataContext.
 * Each handler casts DataContext with as, so an event raised before a MainViewModel is assigned is
 * silently ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Panorama.Business;
using Panorama.ViewModels;

namespace Panorama.Views
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            // Set before InitializeComponent, so the static reference is in place before any
            // XAML-defined content is built.
            InstanceUtilities.MainWindow = this;
            InitializeComponent();
        }

        // The filters hand their changes to the view model's handlers.
        private void TypeSelectionChanged(object sender, SelectionChangedEventArgs e) => (DataContext as MainViewModel)?.TypeSelectedChanged();

        private void MemberSelectionChanged(object sender, SelectionChangedEventArgs e) => (DataContext as MainViewModel)?.MemberSelectedChanged();

        private void KeywordKeyDown(object sender, KeyEventArgs e) => (DataContext as MainViewModel)?.KeywordEnter(e);

        private void KeywordTextChanged(object sender, TextChangedEventArgs e) => (DataContext as MainViewModel)?.KeywordChanged(e);

        // Select all ticks the listed panoramas (1) or clears them (0).
        private void AllSelectedClick(object sender, RoutedEventArgs e) => (DataContext as MainViewModel)?.AllSelected(((CheckBox)sender).IsChecked == true ? 1 : 0);

        private void PanoramaScrollChanged(object sender, ScrollChangedEventArgs e) => (DataContext as MainViewModel)?.PanoramaScroll(e);
    }
}
