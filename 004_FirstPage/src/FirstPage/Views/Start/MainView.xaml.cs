/*
 * WPF code-behind for the start page's search area. Pressing the search box opens TopHeaderPopup
 * and selects the box's text, and the mouse leaving the search element closes the popup again. A
 * newly picked suggestion in SearchInfoLst is passed on to MainViewModel's SelectChangedCommand.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace FirstPage.Views.Start
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The IsOpen check only skips setting false when the popup is already closed, so leaving
        /// while closed is harmless.
        /// </summary>
        private void search_MouseLeave(object sender, MouseEventArgs e)
        {
            if (TopHeaderPopup.IsOpen)
            {
                TopHeaderPopup.IsOpen = false;
            }
        }

        private void searchBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TopHeaderPopup.IsOpen = true;
            // With StaysOpen true, the popup does not close on outside clicks; in this file,
            // search_MouseLeave closes it.
            TopHeaderPopup.StaysOpen = true;
            searchBox.SelectAll();
        }

        /// <summary>
        /// A picked suggestion is searched by the model; clearing the pick afterwards adds nothing.
        /// </summary>
        private void SearchInfoLst_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The command gets null as its parameter, and nothing runs when DataContext is not a
            // MainViewModel.
            if (e.AddedItems.Count > 0)
                (DataContext as FirstPage.ViewModels.Start.MainViewModel)?.SelectChangedCommand.Execute(null);
        }
    }
}
