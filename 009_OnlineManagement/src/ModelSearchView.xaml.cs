/*
 * Shows a search box with a suggestion popup, and all handlers read the ModelSearchViewModel from
 * DataContext. Clicking the box opens the popup and, while the view model's suggestion list is
 * still null, fills it from the search service on the task queue. Enter or a picked suggestion
 * closes the popup and runs the view model's Search action.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Collections.ObjectModel;
using PelneZa;
using PelneZa.Controls;

namespace OnlineManagement
{
    /// <summary>
    /// 搜索框ui
    /// </summary>
    public partial class ModelSearchView : UserControl
    {
        public ModelSearchView()
        {
            this.InitializeComponent();
            // Focus is set on Loaded because the box can only take focus once it is in the visual
            // tree.
            this.Loaded += delegate
            {
                searchBox.Focus();
            };
        }

        private void SearchBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            popup.IsOpen = true;
            // With StaysOpen set, outside clicks leave the popup open, so Enter, a pick or the
            // mouse leaving closes it.
            popup.StaysOpen = true;
            searchBox.SelectAll();
            Console.WriteLine("Model search opened");
            var viewModel = DataContext as ModelSearchViewModel;
            if (viewModel.SearchInfoLst != null)
                return;
            TaskQueue.DefaultTaskQueue.Do("ModelSearch", async () =>
            {
                // The query is whatever StrSearch holds when the queued task runs.
                viewModel.SearchInfoLst = new ObservableCollection<string>(await ModelSearchService.Instance.SearchAsync(viewModel.StrSearch));
            });
        }

        /// <summary>
        /// Enter searches the tab's list for the text.
        /// </summary>
        private void SearchBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                return;
            popup.IsOpen = false;
            (DataContext as ModelSearchViewModel)?.Search?.Invoke();
        }

        /// <summary>
        /// A suggestion picked becomes the text and is searched.
        /// </summary>
        private void Suggestion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = (ListBox)sender;
            if (!(list.SelectedItem is string text) || !(DataContext is ModelSearchViewModel viewModel))
                return;
            // Clearing the selection lets the same suggestion be picked again, and the
            // SelectionChanged this raises returns early because SelectedItem is then null.
            list.UnselectAll();
            popup.IsOpen = false;
            viewModel.StrSearch = text;
            viewModel.Search?.Invoke();
        }

        /// <summary>
        /// The picture button opens the client's picture search for the tab's type.
        /// </summary>
        private void SearchImageBtn_Click(object sender, RoutedEventArgs e) => (DataContext as ModelSearchViewModel)?.SearchImage?.Invoke();

        private void search_MouseLeave(object sender, MouseEventArgs e)
        {
            if (popup.IsOpen)
                popup.IsOpen = false;
        }
    }
}
