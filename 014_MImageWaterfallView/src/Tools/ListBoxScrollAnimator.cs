/*
 * Keeps a ListBox's inner ScrollViewer scrolled so the selected item sits at the start, by passing
 * an offset to the inherited AnimateScroll. Assigning ListBox wires it up at once if it is loaded,
 * or waits for its first Loaded event. After that, every selection change and every layout pass
 * recomputes the offset.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MImageWaterfallView.Tools
{
    /// <summary>
    ///     ListBox的滚动动画, 让滚动条跟随选中的项目
    /// </summary>
    public class ListBoxScrollAnimator : ScrollViewerAnimator
    {
        private ListBox _listBox;

        /// <summary>
        ///     关联的ListBox
        /// </summary>
        public ListBox ListBox
        {
            get => _listBox;
            set
            {
                _listBox = value;
                // A null value throws here.
                if (_listBox.IsLoaded)
                {
                    InitListBox();
                    return;
                }

                _listBox.Loaded += ListBox_Loaded;
            }
        }

        private void InitListBox()
        {
            // The ScrollViewer is found by searching the visual tree, which is why setup waits
            // until the ListBox has loaded.
            ScrollViewer = MImageHelper.GetVisualChild<ScrollViewer>(_listBox);
            _listBox.SelectionChanged += ListBox_SelectionChanged;
            _listBox.LayoutUpdated += ListBox_LayoutUpdated;
            UpdateListBoxScrollPosition();
        }

        /// <summary>
        ///     整理滚动条的位置
        /// </summary>
        protected void UpdateListBoxScrollPosition()
        {
            var offset = 0d;
            // With no selection SelectedIndex is -1, the loop does not run and the offset is 0.
            for (var i = 0; i < _listBox.SelectedIndex; i++)
            {
                var item = _listBox.ItemContainerGenerator.ContainerFromItem(_listBox.Items[i]) as ListBoxItem;
                // Items without a generated container are skipped, so their width is left out of
                // the offset.
                if (item == null)
                {
                    continue;
                }

                // Widths before the selection add up; items 100 and 120 wide with index 2 selected
                // give 220.
                offset += item.ActualWidth;
            }

            AnimateScroll(offset, false);
        }

        private void ListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means a later reload does not subscribe the handlers a second
            // time.
            _listBox.Loaded -= ListBox_Loaded;
            InitListBox();
        }

        /// <summary>
        ///     切换布局
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_LayoutUpdated(object sender, EventArgs e)
        {
            UpdateListBoxScrollPosition();
        }

        /// <summary>
        ///     切换选择的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateListBoxScrollPosition();
        }
    }
}
