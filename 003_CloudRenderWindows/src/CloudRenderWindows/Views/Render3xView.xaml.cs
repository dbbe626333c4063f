/*
 * Code-behind for a user control that keeps each list item's IsSelected flag in step with the list
 * selection and pages in more data on scroll. When a scroll viewer reaches its bottom, it raises
 * the page index on the shared Render3xViewModel instance and asks that instance to search again.
 */
using CloudRenderWindows.ViewModels;
using PelneZa;
using PelneZa.Controls;
using PelneZa.Models;
using System.Windows;
using System.Windows.Controls;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// Render3xView.xaml 的交互逻辑
    /// </summary>
    public partial class Render3xView : UserControl
    {
        public Render3xView()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, because imglst only exists once the markup has
            // been loaded.
            imglst.SelectionChanged += ImagLSt_SelectionChanged;
        }

        #region ser


        private void ImagLSt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Deselected items are cleared first, then every item still selected is set, so
                // the flags match the list's current selection. Items need a writable IsSelected
                // property, and any failure is silently ignored.
                foreach(var item in e.RemovedItems)
                {
                    ((dynamic)item).IsSelected = false;
                }
                foreach(var item in imglst.SelectedItems)
                {
                    ((dynamic)item).IsSelected = true;
                }
            }
            catch { }
        }

        private void Imglst_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var item = e.OriginalSource as ScrollViewer;
            var height = item.ScrollableHeight;

            LoadDataByScorll(item.VerticalOffset, height, item);

        }


        public async void LoadDataByScorll(double offsetValue, double scrollHeight, ScrollViewer sv)
        {
            // Zero scrollable height means the content fits without scrolling, so there is no
            // bottom to reach and no page is loaded.
            if (scrollHeight == 0)
            {
                return;
            }
            // For example, an offset of 480 with a scrollable height of 480 counts as the bottom
            // and triggers the next page.
            if (offsetValue >= scrollHeight)   //滚动到底部时加载下一页
            {
                // The pre-increment already updates the field, so the net effect is one step up.
                Render3xViewModel.Instance.pageIndex = ++Render3xViewModel.Instance.pageIndex;
                Render3xViewModel.Instance.SearchData();
            }
        }
        #endregion
    }
}
