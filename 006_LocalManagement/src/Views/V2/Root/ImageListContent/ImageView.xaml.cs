/*
 * Code-behind for an image list that keeps each item's IsSelected flag in step with the list
 * selection and reacts to scrolling. Scroll events show or hide an advertisement and a go-to-top
 * button around a 200-unit offset. Near the bottom of the list, they ask the view model for the
 * next page, at most once per 500 ms, through a task queue. The go-to-top button scrolls the inner
 * smooth view back to offset zero.
 */
using PelneZa;
using MImageWaterfallView;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Root.ImageListContent;

namespace LocalManagement.Views.V2.Root.ImageListContent
{
    /// <summary>
    /// Interaction logic for ImageView.xaml
    /// </summary>
    public partial class ImageView : UserControl
    {
        /// <summary>
        /// Last scroll viewer passed to IsVerticalScrollBarAtBottom, exposed through the
        /// ScrollViewer property.
        /// </summary>
        private ScrollViewer myScrollViewer;
        /// <summary>
        /// Time of the last next-page request; it starts at DateTime.MinValue, so the first bottom
        /// hit always passes the 500 ms check.
        /// </summary>
        private DateTime myLoadTime;
        private readonly TaskQueueUtil taskQueueUtil = new TaskQueueUtil();
        public ImageView()
        {
            this.InitializeComponent();
            this.Items.SelectionChanged += OnItemsSelectionChanged;
        }

        public ScrollViewer ScrollViewer { get => myScrollViewer; set => myScrollViewer = value; }
        /// <summary>
        /// Items that are not ThingInfo are skipped by OfType, so their flags never change.
        /// </summary>
        private void OnItemsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                try
                {
                    foreach (ThingInfo item in e.AddedItems.OfType<ThingInfo>())
                    {
                        item.IsSelected = true;
                    }
                    foreach (ThingInfo item in e.RemovedItems.OfType<ThingInfo>())
                    {
                        item.IsSelected = false;
                    }
                }
                catch (Exception a)
                {
                    GlobalInfo.Log.Error(a);
                }
            });
        }
        private async void OnItemsScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                if (this.DataContext == null)
                {
                    return;
                }

                var viewModel = this.DataContext as ImageViewModel;
                if (viewModel == null)
                {
                    return;
                }

                var scrollViewer = e.OriginalSource as ScrollViewer;
                if (scrollViewer != null)
                {
                    // For example, an offset of 250 hides the advertisement and shows the button,
                    // while 150 does the reverse.
                    if (scrollViewer.VerticalOffset > 200)
                    {
                        viewModel.ShowAdvertisement(false);
                        this.GoToHomeButton.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        viewModel.ShowAdvertisement(true);
                        this.GoToHomeButton.Visibility = Visibility.Collapsed;
                    }
                }

                // A null or non-ScrollViewer source gives false here, so no page is requested.
                if (!this.IsVerticalScrollBarAtBottom(scrollViewer))
                {
                    return;
                }
                // Two bottom hits 300 ms apart: the second returns here without loading.
                if ((DateTime.Now - this.myLoadTime).TotalMilliseconds < 500)
                {
                    return;
                }
                // Stamped before the await, so scroll events fired while the page loads are also
                // throttled.
                this.myLoadTime = DateTime.Now;

                await this.taskQueueUtil.Do(viewModel.GotoResListNextPage);
            }
            catch (Exception a)
            {
                LogUtil.Logger.Error(a, nameof(OnItemsScrollChanged));
            }
        }
        /// <summary>
        /// True when the viewport's bottom edge is within 100 of the extent: offset 900, height
        /// 600, extent 1550 gives 1500 &gt;= 1450, so true. An offset of exactly 0 always gives
        /// false.
        /// </summary>
        public bool IsVerticalScrollBarAtBottom(ScrollViewer s)
        {
            if(s != null)
                this.ScrollViewer = s;

            bool result;
            if (s == null)
            {
                return false;
            }
            double verticalOffset = s.VerticalOffset;
            if (verticalOffset == 0.0)
            {
                return false;
            }
            double height = s.RenderSize.Height;
            double extentHeight = s.ExtentHeight;
            if (!(verticalOffset + height >= extentHeight - 100.0))
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }

        private void GotoHomeButton_Click(object sender, RoutedEventArgs e)
        {
            GlobalCache.RecordUserBehavior(BehaviorUid.GoToImageListTop);
            // Takes the MImageSmoothView found inside Items; if none is found, nothing scrolls.
            var imageSmoothView = MImageWaterfallView.Tools.MImageHelper.GetVisualChild<MImageSmoothView>(this.Items);
            if(imageSmoothView == null)
            {
                return;
            }
            imageSmoothView.SetVerticalOffset(0);
        }
    }
}
