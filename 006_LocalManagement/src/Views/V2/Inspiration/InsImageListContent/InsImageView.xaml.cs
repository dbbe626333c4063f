/*
 * Code-behind for an image list that copies list selection into each InspirationInfo's IsSelected
 * flag and reacts to scrolling. Past 200 pixels of vertical offset it hides the view model's
 * advertisement and shows a back-to-top button. Near the bottom it asks the view model for the
 * next page through a task queue, at most once per 500 ms. The back-to-top button records a user
 * behavior and scrolls the inner MImageSmoothView to offset zero.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PelneZa;
using LocalManagement.Utils;
using MImageWaterfallView;
using LocalManagement.Models.Inspiration;
using LocalManagement.ViewModels.V2.Inspiration.InsImageListContent;
using System.Runtime.CompilerServices;
using System.Linq;


namespace LocalManagement.Views.V2.Inspiration.InsImageListContent
{
    /// <summary>
    /// InsImageView.xaml 的交互逻辑
    /// </summary>
    public partial class InsImageView : UserControl
    {
        private ScrollViewer sref;
        /// <summary>
        /// Time of the last next-page request; it starts at DateTime.MinValue, so the first bottom
        /// hit always passes the 500 ms throttle.
        /// </summary>
        DateTime LoadMoreImageInfoTime;
        readonly TaskQueueUtil taskQueue;

        public InsImageView()
        {
            this.taskQueue = new TaskQueueUtil();
            this.InitializeComponent();
            this.Items.SelectionChanged+= Items_SelectionChanged;
        }

        public ScrollViewer ScrollViewer { get => sref; set => sref = value; }

        private void Items_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Updates the flags on the UI thread; OfType skips any item that is not an
            // InspirationInfo.
            Application.Current.Dispatcher.Invoke(() =>
            {
                foreach (var item in e.AddedItems.OfType<InspirationInfo>())
                {
                    item.IsSelected = true;
                }
                foreach (var item in e.RemovedItems.OfType<InspirationInfo>())
                {
                    item.IsSelected = false;
                }
            });
        }

        private async void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                if (this.DataContext is LocalManagement.ViewModels.V2.Inspiration.InsImageListContent.InsImageViewModel vm)
                {
                    ScrollViewer scrollViewer = e.OriginalSource as ScrollViewer;
                    if (scrollViewer != null)
                    {
                        // Above 200 pixels the advertisement is hidden and the back-to-top button
                        // shown; at 200 or less the two swap back.
                        if (scrollViewer.VerticalOffset > 200)
                        {
                            vm.ShowAdvertisement(false);
                            this.GoToHomeButton.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            vm.ShowAdvertisement(true);
                            this.GoToHomeButton.Visibility = Visibility.Collapsed;
                        }
                    }
                    // This check also runs when OriginalSource is not a ScrollViewer; the null
                    // case returns false.
                    if (this.IsVerticalScrollBarAtBottom(scrollViewer))
                    {
                        // Example: a bottom event 300 ms after the last request is ignored, while
                        // one 600 ms after it triggers a load.
                        if ((DateTime.Now - this.LoadMoreImageInfoTime).TotalMilliseconds >= 500)
                        {
                            this.LoadMoreImageInfoTime = DateTime.Now;
                            // The await keeps a failing load inside the try, so the catch logs it.
                            await this.taskQueue.Do(vm.GotoResListNextPage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Logger.Error(ex);
            }
        }

        public bool IsVerticalScrollBarAtBottom(ScrollViewer scrollViewer)
        {
            if (scrollViewer == null)
            {
                return false;
            }

            // Side effect: stores the last checked viewer in the ScrollViewer property.
            this.ScrollViewer = scrollViewer;
            bool isAtBottom = false;
            double verticalOffset = scrollViewer.VerticalOffset;
            double scrollableHeight = scrollViewer.ScrollableHeight;
            double viewportHeight = scrollViewer.ViewportHeight;
            // An offset of zero never counts as the bottom, so content that fits inside the
            // viewport does not trigger loading.
            if (verticalOffset == 0)
            {
                return isAtBottom;
            }

            // Uses a 100-pixel margin. Example: offset 850, viewport 600 and scrollable height
            // 1500 give 1450 >= 1400, which returns true.
            if (verticalOffset + viewportHeight >= scrollableHeight - 100)
            {
                isAtBottom = true;
            }
            else
            {
                isAtBottom = false;
            }
            return isAtBottom;
        }

        private void GoToHomeButton_Click(object sender, RoutedEventArgs e)
        {
            GotoHome();
        }

        private void GotoHome()
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.GoToImageListTop);
            // Looks up an MImageSmoothView under Items. If none is found, nothing scrolls, but the
            // behavior was already recorded.
            var scroll = MImageWaterfallView.Tools.MImageHelper.GetVisualChild<MImageSmoothView>(Items);
            if (scroll == null)
            {
                return;
            }
            scroll.SetVerticalOffset(0);
        }       
    }
}
