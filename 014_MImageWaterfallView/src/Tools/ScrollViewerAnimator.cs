/*
 * Adds eased, animated vertical scrolling to a WPF ScrollViewer by driving the
 * ScrollAnimationBehavior.VerticalOffsetProperty attached property with a storyboard. Assigning
 * ScrollViewer hooks mouse wheel, key and scroll-change handlers, either at once or on the
 * viewer's first Loaded event. Wheel input animates toward a clamped target, while arrow and page
 * keys jump straight to theirs. The animation field is non-null only while a storyboard runs, and
 * ScrollChanged uses it to decide whether to copy the real offset back into the attached property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace MImageWaterfallView.Tools
{
    public class ScrollViewerAnimator
    {
        /// <summary>
        /// Set when a wheel animation starts and cleared by Completed.
        /// </summary>
        private Storyboard? animation;
        private ScrollViewer scrollViewer;
        private TimeSpan duration;
        private double pointsToScroll;
        /// <summary>
        /// Divisor for wheel deltas, so a smaller value scrolls farther per notch.
        /// </summary>
        private double contentScrollingCoeficient;

        /// <summary>
        /// 目标ScrollVie
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get => scrollViewer;
            set
            {
                scrollViewer = value;
                // An unloaded viewer is attached later, and Loaded removes itself first so the
                // hooks are added once.
                if (scrollViewer.IsLoaded)
                {
                    AttachToScrollViewer();
                }
                else
                {
                    scrollViewer.Loaded += Loaded;
                }
            }
        }

        /// <summary>
        /// 动画时间
        /// </summary>
        public TimeSpan Duration
        {
            get => duration;
            set
            {
                duration = value;
            }
        }

        /// <summary>
        /// 每次按下键盘或单击按钮滚动的距离。最好按每一行设备独立像素进行设置。
        /// </summary>
        public double PointsToScroll
        {
            get => pointsToScroll;
            set
            {
                pointsToScroll = value;
            }
        }

        /// <summary>
        /// 滚动系数
        /// 系数越小滑动越快
        /// </summary>
        public double ContentScrollingCoeficient
        {
            get => contentScrollingCoeficient;
            set
            {
                contentScrollingCoeficient = value;
            }
        }

        /// <summary>
        /// C'tor.
        /// </summary>
        public ScrollViewerAnimator()
        {
            // With 5/8, a 120-unit wheel notch becomes 120 / 0.625 = 192 units of offset.
            ContentScrollingCoeficient = 5f / 8;
            PointsToScroll = 16;
            Duration = TimeSpan.FromMilliseconds(200);
        }

        /// <summary>
        /// Animates scroll changes.
        /// </summary>
        /// <param name="toValue">The destination.</param>
        /// <param name="isKey">true if the scroll change is a result of a keyboard press. Otherwise, false by default.</param>
        public void AnimateScroll(double toValue, bool isKey = false)
        {
            // Key scrolling skips the storyboard and sets the offset at once.
            if (isKey)
            {
                ScrollViewer?.ScrollToVerticalOffset(toValue);
                return;
            }

            var storyboard = new Storyboard();

            var easing = new DoubleAnimation();
            easing.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath(ScrollAnimationBehavior.VerticalOffsetProperty));

            storyboard.Children.Add(easing);
            Storyboard.SetTarget(easing, ScrollViewer);
            
            // The animation starts from the viewer's actual offset, not from the attached
            // property's value.
            easing.From = scrollViewer.VerticalOffset;
            easing.To = toValue;
            easing.Duration = new Duration(Duration);
            
            easing.EasingFunction = new QuinticEase() { EasingMode = EasingMode.EaseOut };

            var beginStoryboard = new BeginStoryboard
            {
                Storyboard = storyboard, HandoffBehavior = HandoffBehavior.Compose
            };
            beginStoryboard.Storyboard.Completed += Completed;

            // Marks an animation as running so the ScrollChanged handler leaves the attached
            // property alone until Completed clears this.
            animation = storyboard;

            beginStoryboard.Storyboard.Begin();
        }

        private void Completed(object? sender, EventArgs e)
        {
            // Unhooks the finished storyboard and clears the running marker, which lets
            // ScrollChanged resync again.
            if (animation == null) return;
            animation.Completed -= Completed;
            animation = null;
        }

        private void Loaded(object sender, RoutedEventArgs e)
        {
            scrollViewer.Loaded -= Loaded;
            AttachToScrollViewer();
        }

        private void AttachToScrollViewer()
        {
            scrollViewer.MouseWheel += (e, v) =>
            {
                if (animation != null) animation.Duration = Duration;
                // Starts from the attached property's value and subtracts the scaled delta. For
                // example, 300 with delta -120 gives 300 + 192 = 492, which is then clamped to
                // 0..ScrollableHeight.
                var newValue = ScrollAnimationBehavior.GetVerticalOffset(scrollViewer) - v.Delta / ContentScrollingCoeficient;
                if (newValue < 0) AnimateScroll(0);
                else if (newValue > scrollViewer.ScrollableHeight) AnimateScroll(scrollViewer.ScrollableHeight);
                else AnimateScroll(newValue);
                // Marking the event handled keeps the ScrollViewer from also applying its own
                // wheel scroll.
                v.Handled = true;
            };
            scrollViewer.PreviewKeyDown += ScrollViewer_PreviewKeyDown;
            scrollViewer.ScrollChanged += (e, v) =>
            {
                // Offset changes made while an animation runs are skipped here.
                if (animation != null) return;
                // Copies the real offset into the attached property and then removes its
                // animation, so the next wheel step starts from where the scrollbar or keys left
                // the view.
                scrollViewer.SetValue(ScrollAnimationBehavior.VerticalOffsetProperty, scrollViewer.VerticalOffset);
                scrollViewer.BeginAnimation(ScrollAnimationBehavior.VerticalOffsetProperty, null);
            };
        }

        private double ClampOffset(ScrollViewer viewer, double offset, Orientation orientation)
        {
            var result = offset;
            // Negatives become 0 and values past the scrollable extent for the given orientation
            // become that extent. For example, -20 gives 0, and 900 with ScrollableHeight 700
            // gives 700.
            if (offset < 0) result = 0;

            if (orientation == Orientation.Vertical && offset > viewer.ScrollableHeight)
                return viewer.ScrollableHeight;

            if (orientation == Orientation.Horizontal && offset > viewer.ScrollableWidth)
                return viewer.ScrollableWidth;

            return result;
        }

        private void ScrollViewer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var viewer = (ScrollViewer)sender;
            var key = e.Key;
            // Arrow keys move by PointsToScroll and page keys move by ViewportHeight, starting
            // from the attached property's value.
            var newOffset = ScrollAnimationBehavior.GetVerticalOffset(viewer);
            var handled = false;

            if (key == Key.Down)
            {
                newOffset = ClampOffset(viewer, newOffset + PointsToScroll, Orientation.Vertical);
                handled = true;
            }
            else if (key == Key.PageDown)
            {
                newOffset = ClampOffset(viewer, newOffset + viewer.ViewportHeight, Orientation.Vertical);
                handled = true;
            }
            else if (key == Key.Up)
            {
                newOffset = ClampOffset(viewer, newOffset - PointsToScroll, Orientation.Vertical);
                handled = true;
            }
            else if (key == Key.PageUp)
            {
                newOffset = ClampOffset(viewer, newOffset - viewer.ViewportHeight, Orientation.Vertical);
                handled = true;
            }

            // Scrolls only when the clamped target differs, so a key at either end does nothing.
            if (newOffset != ScrollAnimationBehavior.GetVerticalOffset(viewer))
                AnimateScroll(newOffset, true);

            // Only the four scroll keys are marked handled, and every other key passes through.
            e.Handled = handled;
        }
    }
}
