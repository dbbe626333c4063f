/*
 * Code-behind for a filter panel that passes search-box key presses to the view model and manages
 * a search-history popup. A mouse-up on the search box loads history words and opens the popup. A
 * click inside either named hover Grid closes it instead, and leaving the Grid lets it close on
 * the next outside click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PelneZa;
using LocalManagement.ViewModels.MyAdd;

namespace LocalManagement.Views.MyAdd
{
    /// <summary>
    /// FilterView.xaml 的交互逻辑
    /// </summary>
    public partial class FilterView
    {
        public FilterView()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the Grid clears StaysOpen only while the popup is open, so a later outside
            // click closes it.
            if (SearchHistoryPopup.IsOpen)
                SearchHistoryPopup.StaysOpen = false;
        }

        /// <summary>
        /// 搜索框按键交给视图模型（回车搜索）
        /// </summary>
        private void SearchTxt_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            (DataContext as FilterViewModel)?.SearchTxt_OnPreviewKeyDown(sender, e);
        }

        private async void SearchTextBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is FilterViewModel viewModel)
            {
                //获取父容器
                var parentGrid = Mouse.DirectlyOver as Grid;
                // If the element under the mouse is not itself a Grid, the nearest Grid ancestor
                // is used instead.
                if (parentGrid == null)
                    parentGrid = Mouse.DirectlyOver is UIElement element ? LocalExtensions.GetVisualParent<Grid>(element) : null;
                if (parentGrid != null)
                {
                    // This branch returns early, so it clears the error tip itself.
                    if (parentGrid.Name == "HoverPopupScrollViewer")
                    {
                        SearchHistoryPopup.StaysOpen = false;
                        SearchHistoryPopup.IsOpen = false;
                        SearchTextBox.ClearErrorTip();//清理错误提示
                        return;
                    }
                    if (parentGrid.Name == "HoverStackPanel")
                    {
                        SearchHistoryPopup.StaysOpen = false;
                        SearchHistoryPopup.IsOpen = false;
                        return;
                    }
                }
                if (viewModel.SearchHistoryViewModel.IsHaveHistoryWord())//加载历史
                {
                    await viewModel.SearchHistoryViewModel.LoadHistoryWords();
                    // StaysOpen is set only after loading finishes, so the popup stays open until
                    // the mouse leaves the Grid.
                    SearchHistoryPopup.StaysOpen = true;
                    SearchHistoryPopup.IsOpen = true;
                }
            }
            // This also runs when DataContext is not a FilterViewModel.
            SearchTextBox.ClearErrorTip();//清理错误提示
        }
    }
}
