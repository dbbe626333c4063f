/*
 * Animates a ScrollViewer's vertical position with an eased storyboard and works out target
 * offsets for items, wheel turns and keys. AnimateScroll targets the attached
 * ScrollAnimationBehavior.VerticalOffset property on the viewer, and that property's callback
 * moves the viewer. ScrollViewer must be set first; AnimateScroll and AnimateScrollToItem return
 * early without it. Only one storyboard is kept: starting a new scroll stops the previous one, and
 * completion clears the field. Subclasses get a target from AnimateScrollToItem, which returns -1
 * when no scroll is needed, and pass non-negative results to AnimateScroll.
 */
using MImageWaterfallView.Tools;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace PelneZa.Controls
{
    /// <summary>
    /// 滚动器动画
    /// </summary>
    public class ScrollViewerAnimator
    {
        private Storyboard storyboard;

        /// <summary>
        /// 获取/设置当前滚动容器
        /// </summary>
        public ScrollViewer ScrollViewer { get; set; }

        /// <summary>
        /// 获取/设置动画时间
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// 获取/设置滚动距离
        /// </summary>
        public double PointsToScroll { get; set; }

        /// <summary>
        /// 获取/设置内容位置系数
        /// </summary>
        public double ContentScrollingCoeficient { get; set; }

        /// <summary>
        /// 动画滚动到指定偏移
        /// </summary>
        protected void AnimateScroll(double toValue, bool isKey = false)
        {
            if (ScrollViewer == null)
            {
                return;
            }

            // The animation starts from the current offset, so an interrupted scroll continues
            // from where it stopped instead of jumping.
            double fromValue = ScrollViewer.VerticalOffset;
            if (storyboard != null)
            {
                // The old storyboard's Completed handler is removed before it is stopped, so only
                // the current storyboard's completion can clear the field.
                storyboard.Completed -= OnAnimationCompleted;
                storyboard.Stop();
            }
            storyboard = new Storyboard();

            // Duration is a TimeSpan that defaults to zero, so the move is immediate unless it is
            // set. ExponentialEase with exponent 6 and EaseOut moves fast at first and slows
            // sharply near the target.
            var animation = new DoubleAnimation(fromValue, toValue, new Duration(Duration))
            {
                EasingFunction = new ExponentialEase { Exponent = 6, EasingMode = EasingMode.EaseOut }
            };
            this.storyboard.Children.Add(animation);

            var binding = new PropertyPath(ScrollAnimationBehavior.VerticalOffsetProperty);
            Storyboard.SetTarget(this.storyboard, this.ScrollViewer);
            Storyboard.SetTargetProperty(this.storyboard, binding);
            this.storyboard.Completed += new EventHandler(this.OnAnimationCompleted);
            this.storyboard.Begin();
        }

        /// <summary>
        /// 计算使指定项可见所需的垂直偏移，无需滚动时返回-1
        /// </summary>
        protected double AnimateScrollToItem(FrameworkElement item, bool alignToTop)
        {
            if (item == null || this.ScrollViewer == null)
            {
                return -1.0;
            }
            // This is the item's top-left corner in viewer coordinates; a negative Y means the
            // item starts above the visible area.
            GeneralTransform transform = item.TransformToVisual(this.ScrollViewer);
            Point location = transform.Transform(new Point(0.0, 0.0));
            if (alignToTop)
            {
                // Example: offset 200 and item Y -50 give 150, and the result never goes below 0.
                return Math.Max(this.ScrollViewer.VerticalOffset + location.Y, 0.0);
            }
            // The viewer's ActualHeight is used as the visible height here.
            double viewportHeight = this.ScrollViewer.ActualHeight;
            if (location.Y < 0.0)
            {
                return this.ScrollViewer.VerticalOffset + location.Y;
            }
            if (location.Y + item.ActualHeight > viewportHeight)
            {
                // This scrolls just far enough to show the item's bottom plus 5 pixels: offset
                // 100, height 400, and an item at Y 380 that is 60 high give 100+(380+60-400+5) =
                // 145.
                return this.ScrollViewer.VerticalOffset + (location.Y + item.ActualHeight - viewportHeight + 5.0);
            }
            // -1 signals that the item is already fully visible.
            return -1.0;
        }

        private void OnAnimationCompleted(object sender, EventArgs e)
        {
            this.storyboard.Completed -= this.OnAnimationCompleted;
            this.storyboard = null;
        }

        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the event handled stops the viewer's own wheel scrolling.
            e.Handled = true;
            // Only the wheel direction counts. A forward turn (positive Delta) moves up by
            // PointsToScroll, so offset 100 with PointsToScroll 48 gives 52, and the result is
            // clamped to 0..ScrollableHeight.
            double y = this.ScrollViewer.VerticalOffset - System.Math.Sign(e.Delta) * this.PointsToScroll;
            y = Math.Max(0.0, Math.Min(y, this.ScrollViewer.ScrollableHeight));
            this.AnimateScroll(y, false);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            double? val = null;
            switch (e.Key)
            {
                // Prior and Next are Page Up and Page Down; they move by one viewport height,
                // clamped to the scroll range.
                case Key.Prior:
                    val = Math.Max(0.0, this.ScrollViewer.VerticalOffset - this.ScrollViewer.ViewportHeight);
                    break;
                case Key.Next:
                    val = Math.Min(this.ScrollViewer.VerticalOffset + this.ScrollViewer.ViewportHeight, this.ScrollViewer.ScrollableHeight);
                    break;
                case Key.End:
                    val = this.ScrollViewer.ScrollableHeight;
                    break;
                case Key.Home:
                    val = 0.0;
                    break;
                // The horizontal arrow keys also scroll vertically.
                case Key.Left:
                case Key.Up:
                    val = Math.Max(0.0, this.ScrollViewer.VerticalOffset - this.PointsToScroll);
                    break;
                case Key.Right:
                case Key.Down:
                    val = Math.Min(this.ScrollViewer.VerticalOffset + this.PointsToScroll, this.ScrollViewer.ScrollableHeight);
                    break;
            }
            // Unlisted keys leave val null, so the event stays unhandled for normal processing.
            if (val != null)
            {
                e.Handled = true;
                this.AnimateScroll(val.Value, true);
            }
        }

        /// <summary>
        /// 处理滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollRoutedEventHandler(object sender, RoutedEventArgs e)
        {
            ScrollViewer scrollViewer = e.Source as ScrollViewer;
            if (scrollViewer == null)
            {
                return;
            }
            // With coefficient 1.0 the target equals the current VerticalOffset, and it is applied
            // without animation.
            double offset = this.GetScaledOffset(scrollViewer, 1.0, Orientation.Vertical);
            scrollViewer.ScrollToVerticalOffset(offset);
        }

        private double GetScaledOffset(ScrollViewer scrollViewer, double coefficient = 0.625, Orientation orientation = Orientation.Vertical)
        {
            // This scales the offset of the chosen axis: 200 with the default 0.625 gives 125.
            if (orientation == Orientation.Horizontal)
            {
                return scrollViewer.HorizontalOffset * coefficient;
            }
            return scrollViewer.VerticalOffset * coefficient;
        }
    }
}
