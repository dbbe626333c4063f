/*
 * Keeps each list item's IsSelected flag in step with the list box selection, and asks for another
 * page of data when the list is scrolled to its bottom. The scroll handler passes the
 * ScrollViewer's offset and height to LoadDataByScorll, which advances the shared view model's
 * page index and runs its search.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CloudRenderWindows.ViewModels;

namespace CloudRenderWindows.Views
{
    /// <summary>
    /// Render1View.xaml 的交互逻辑
    /// </summary>
    public partial class Render1View : UserControl
    {
        public Render1View()
        {
            InitializeComponent();
            imglst.SelectionChanged += Imglst_SelectionChanged;
        }
        #region 选中项变化事件
        private void Imglst_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any exception, such as an item with no writable IsSelected, is discarded, and the
            // items after it keep their old flags.
            try
            {
                foreach (var item in e.RemovedItems)
                {
                    ((dynamic)item).IsSelected = false;
                }
                foreach (var item in imglst.SelectedItems)
                {
                    ((dynamic)item).IsSelected = true;
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region 滚动列表事件
        private void scrollHander(object sender, ScrollChangedEventArgs e)
        {
            double ScrollSize = (e.OriginalSource as ScrollViewer).ScrollableHeight;
            LoadDataByScorll((e.OriginalSource as ScrollViewer).VerticalOffset, ScrollSize, e.OriginalSource as ScrollViewer);
        }

        public async void LoadDataByScorll(double offsetValue, double scrollHeight, ScrollViewer sv)
        {
            // A scrollable height of zero means the content fits without scrolling, so no page is
            // requested; with a height of 500, an offset of 500 loads the next page.
            if (scrollHeight != 0)
            {
                if (offsetValue >= scrollHeight)
                {
                    Render1ViewModel.Instance.pageIndex= Render1ViewModel.Instance.pageIndex + 1;
                    Render1ViewModel.Instance.SearchData();
                }
            }
        }
        #endregion
    }
}
