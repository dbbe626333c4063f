/*
 * Full-window picture viewer. It steps through a list of image strings and supports zooming with
 * the wheel and panning by dragging with the left button. The loaded handlers must have stored the
 * ScrollViewer and Grid before any mouse handler runs, because every handler works on those two
 * fields. Dragging keeps state between calls: a press records the start point and scroll offsets,
 * moves scroll relative to them, and a release clears the start point. Previous and Next find the
 * current position by looking up the current string, then recompute both button flags.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SyviLix.ViewModels.Message
{
    public class PicturesViewModel : Screen
    {
        /// <summary>
        /// Found by name in the hosting window when the view attaches.
        /// </summary>
        private FrameworkElement title;
        private ScrollViewer scrollViewer;
        private Grid grid;
        private ScaleTransform transform;
        /// <summary>
        /// Content offsets recorded at a press, after a zoom step and after each pan move.
        /// </summary>
        private Point? lastScrollPosition;
        /// <summary>
        /// Mouse position at the left-button press. It is null after release, and while null,
        /// OnMouseMove does not pan.
        /// </summary>
        private Point? lastDragPoint;
        /// <summary>
        /// Set to the mouse position by a zoom step. The scroll handler replaces it with the
        /// viewport centre, or clears it.
        /// </summary>
        private Point? lastCenterPositionOnTarget;

        private List<string> imageCollections;
        private string imageSource;
        private bool previousEnalbed;
        private bool nextEnabled;

        public List<string> ImageCollections { get => imageCollections; set => imageCollections = value; }
        public string ImageSource { get => imageSource; set => imageSource = value; }
        public bool PreviousEnalbed { get => previousEnalbed; set => previousEnalbed = value; }
        public bool NextEnabled { get => nextEnabled; set => nextEnabled = value; }

        /// <summary>
        /// The index must lie within imgs. With three images, index 0 enables only Next, and index
        /// 2 enables only Previous.
        /// </summary>
        public PicturesViewModel(List<string> imgs, int index)
        {
            ImageCollections = imgs;
            ImageSource = imgs[index];

            PreviousEnalbed = index > 0;
            NextEnabled = index < imgs.Count - 1;
        }
        /// <summary>
        /// The view is treated as a Window, and the title bar element is looked up by its template
        /// part name on a thread-pool task.
        /// </summary>
        protected override void OnViewAttached(object view, object context) => Task.Run(() => title = (view as Window).FindName("PART_TitleBar") as FrameworkElement);

        /// <summary>
        /// ScrollviewLoaded
        /// </summary>
        public void ScrollviewerLoaded(ScrollViewer scrollViewer) => this.scrollViewer = scrollViewer;
        public void GridLoaded(Grid grid) => this.grid = grid;
        /// <summary>
        /// 当 ScrollViewer 滚动时发生
        /// </summary>
        public void OnScrollViewerScrollChanged(ScrollChangedEventArgs e) => System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            if (e.ViewportHeightChange != 0 || e.ViewportWidthChange != 0)
            {
                if (lastCenterPositionOnTarget.HasValue && scrollViewer.Content is FrameworkElement element)
                {
                    // Example: an 800 by 600 viewport gives a centre of (400, 300). That centre is
                    // dropped if 400 exceeds the content's ActualWidth or 300 exceeds its
                    // ActualHeight.
                    lastCenterPositionOnTarget = new Point(scrollViewer.ViewportWidth / 2, scrollViewer.ViewportHeight / 2);

                    if (Math.Abs(lastCenterPositionOnTarget.Value.X) > element.ActualWidth || Math.Abs(lastCenterPositionOnTarget.Value.Y) > element.ActualHeight)
                    {
                        lastCenterPositionOnTarget = null;
                    }
                }
            }
            // The event is marked handled in every case, including when the viewport size did not
            // change.
            e.Handled = true;
        });
        /// <summary>
        /// 当释放鼠标左键时发生
        /// </summary>
        public void OnMouseLeftButtonUp()
        {
            this.scrollViewer.Cursor = Cursors.Arrow;
            // Capture is released and the drag start is cleared, so later moves without a new
            // press do not pan.
            this.scrollViewer.ReleaseMouseCapture();

            lastDragPoint = null;
        }
        /// <summary>
        /// 在鼠标滚轮事件保留状态下接收鼠标滚轮数据时发生
        /// </summary>
        public void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            // Each wheel event changes both scales by a fixed 0.1, whatever the Delta size, so one
            // notch up turns 1.0 into 1.1.
            if (e.Delta != 0)
            {
                var mousePosition = e.GetPosition(this.scrollViewer);

                var value = e.Delta > 0 ? 0.1 : -0.1;
                this.transform.ScaleX += value;
                this.transform.ScaleY += value;

                // The layout is refreshed first, so the recorded offsets reflect the new scale.
                // Handling the event stops the ScrollViewer from scrolling as well.
                this.grid.UpdateLayout();
                lastScrollPosition = new Point(this.scrollViewer.ContentHorizontalOffset, this.scrollViewer.ContentVerticalOffset);
                lastCenterPositionOnTarget = e.GetPosition(this.scrollViewer);

                e.Handled = true;
            }
        }
        /// <summary>
        /// 当按下鼠标左键时发生
        /// </summary>
        public void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            this.scrollViewer.Cursor = Cursors.SizeAll;
            // Capturing the mouse keeps move and release events coming even when the pointer
            // leaves the viewer mid-drag.
            this.scrollViewer.CaptureMouse();

            this.lastDragPoint = e.GetPosition(this.scrollViewer);
            this.lastScrollPosition = new Point(this.scrollViewer.ContentHorizontalOffset, this.scrollViewer.ContentVerticalOffset);
        }
        /// <summary>
        /// 当鼠标指针在此元素中移动时发生
        /// </summary>
        public void OnMouseMove(MouseEventArgs e)
        {
            // Panning uses the left button, whose press records the drag start and scroll position. The
            // offset moves opposite to the mouse: a 30-pixel move right scrolls 30 pixels left.
            if (Mouse.LeftButton == MouseButtonState.Pressed && this.lastDragPoint.HasValue && this.lastScrollPosition.HasValue)
            {
                var position = Mouse.GetPosition(this.scrollViewer);
                // ScrollViewer clamps offsets outside its scrollable range, so dragging past an
                // edge stops at that edge.
                this.scrollViewer.ScrollToHorizontalOffset(this.lastScrollPosition.Value.X - (position.X - this.lastDragPoint.Value.X));
                this.scrollViewer.ScrollToVerticalOffset(this.lastScrollPosition.Value.Y - (position.Y - this.lastDragPoint.Value.Y));
                this.grid.UpdateLayout();



                this.lastScrollPosition = new Point(this.scrollViewer.ContentHorizontalOffset, this.scrollViewer.ContentVerticalOffset);
            }
        }

        public void OnKeyDown(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// 上一个图片
        /// </summary>
        public void Previous()
        {
            // The current position is the first match of ImageSource, so with duplicate strings
            // the earliest copy is used. At the first image the index would be -1, which the List
            // indexer rejects with ArgumentOutOfRangeException; PreviousEnalbed is false exactly
            // there.
            this.ImageSource = ImageCollections[ImageCollections.IndexOf(ImageSource) - 1];
            PreviousEnalbed = ImageCollections.IndexOf(ImageSource) > 0;
            NextEnabled = ImageCollections.IndexOf(ImageSource) < ImageCollections.Count - 1;
        }
        /// <summary>
        /// 下一个图片
        /// </summary>
        public void Next()
        {
            // The same lookup steps forward. At the last image the index would equal Count, which
            // the List indexer rejects; NextEnabled is false exactly there.
            this.ImageSource = ImageCollections[ImageCollections.IndexOf(ImageSource) + 1];
            PreviousEnalbed = ImageCollections.IndexOf(ImageSource) > 0;
            NextEnabled = ImageCollections.IndexOf(ImageSource) < ImageCollections.Count - 1;
        }
    }
}
