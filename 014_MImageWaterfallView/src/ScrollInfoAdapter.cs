using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MImageWaterfallView
{
    /// <summary>
    /// Wraps the IScrollInfo of a ScrollViewer: every member is handed on to the wrapped one, but
    /// line, page, wheel and offset changes are animated, which makes the viewer scroll smoothly.
    /// </summary>
    public class ScrollInfoAdapter : UIElement, IScrollInfo
    {
        private const double LineDelta = 16.0;
        private const double WheelDelta = 48.0;
        private static readonly Duration ScrollDuration = new Duration(TimeSpan.FromMilliseconds(200d));

        private readonly IScrollInfo _child;
        private double _computedVerticalOffset;
        private double _computedHorizontalOffset;

        public static readonly DependencyProperty AnimatedVerticalOffsetProperty =
            DependencyProperty.Register("AnimatedVerticalOffset", typeof(double), typeof(ScrollInfoAdapter),
                new PropertyMetadata(0d, (d, e) => ((ScrollInfoAdapter)d)._child.SetVerticalOffset((double)e.NewValue)));

        public static readonly DependencyProperty AnimatedHorizontalOffsetProperty =
            DependencyProperty.Register("AnimatedHorizontalOffset", typeof(double), typeof(ScrollInfoAdapter),
                new PropertyMetadata(0d, (d, e) => ((ScrollInfoAdapter)d)._child.SetHorizontalOffset((double)e.NewValue)));

        public ScrollInfoAdapter(IScrollInfo child)
        {
            _child = child;
            _computedVerticalOffset = child.VerticalOffset;
            _computedHorizontalOffset = child.HorizontalOffset;
        }

        public bool CanVerticallyScroll { get => _child.CanVerticallyScroll; set => _child.CanVerticallyScroll = value; }
        public bool CanHorizontallyScroll { get => _child.CanHorizontallyScroll; set => _child.CanHorizontallyScroll = value; }
        public double ExtentWidth => _child.ExtentWidth;
        public double ExtentHeight => _child.ExtentHeight;
        public double ViewportWidth => _child.ViewportWidth;
        public double ViewportHeight => _child.ViewportHeight;
        public double HorizontalOffset => _child.HorizontalOffset;
        public double VerticalOffset => _child.VerticalOffset;
        public ScrollViewer ScrollOwner { get => _child.ScrollOwner; set => _child.ScrollOwner = value; }

        public void LineUp() => ScrollVertically(_computedVerticalOffset - LineDelta);
        public void LineDown() => ScrollVertically(_computedVerticalOffset + LineDelta);
        public void LineLeft() => ScrollHorizontally(_computedHorizontalOffset - LineDelta);
        public void LineRight() => ScrollHorizontally(_computedHorizontalOffset + LineDelta);
        public void PageUp() => ScrollVertically(_computedVerticalOffset - ViewportHeight);
        public void PageDown() => ScrollVertically(_computedVerticalOffset + ViewportHeight);
        public void PageLeft() => ScrollHorizontally(_computedHorizontalOffset - ViewportWidth);
        public void PageRight() => ScrollHorizontally(_computedHorizontalOffset + ViewportWidth);
        public void MouseWheelUp() => ScrollVertically(_computedVerticalOffset - WheelDelta);
        public void MouseWheelDown() => ScrollVertically(_computedVerticalOffset + WheelDelta);
        public void MouseWheelLeft() => ScrollHorizontally(_computedHorizontalOffset - WheelDelta);
        public void MouseWheelRight() => ScrollHorizontally(_computedHorizontalOffset + WheelDelta);
        public void SetVerticalOffset(double offset) => ScrollVertically(offset);
        public void SetHorizontalOffset(double offset) => ScrollHorizontally(offset);

        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            var rect = _child.MakeVisible(visual, rectangle);
            _computedVerticalOffset = _child.VerticalOffset;
            _computedHorizontalOffset = _child.HorizontalOffset;
            return rect;
        }

        private void ScrollVertically(double offset)
        {
            _computedVerticalOffset = Math.Max(0, Math.Min(offset, ExtentHeight - ViewportHeight));
            Animate(AnimatedVerticalOffsetProperty, _child.VerticalOffset, _computedVerticalOffset);
        }

        private void ScrollHorizontally(double offset)
        {
            _computedHorizontalOffset = Math.Max(0, Math.Min(offset, ExtentWidth - ViewportWidth));
            Animate(AnimatedHorizontalOffsetProperty, _child.HorizontalOffset, _computedHorizontalOffset);
        }

        private void Animate(DependencyProperty property, double from, double to)
        {
            var animation = new DoubleAnimation(from, to, ScrollDuration) { EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut } };
            BeginAnimation(property, animation, HandoffBehavior.SnapshotAndReplace);
        }
    }
}
