/*
 * Attached properties that connect scroll animation to WPF elements. Setting Animator on a
 * ScrollViewer or ListBox hands that element to the animator object through the change callback.
 * VerticalOffset is a writable double that forwards each new value to
 * ScrollViewer.ScrollToVerticalOffset, giving a property that can be animated or bound where the
 * built-in VerticalOffset is read-only.
 */
using System.Windows;
using System.Windows.Controls;

namespace MImageWaterfallView.Tools
{
    public class ScrollAnimationBehavior
    {
        public static readonly DependencyProperty AnimatorProperty = DependencyProperty.RegisterAttached(
            "Animator",
            typeof(ScrollViewerAnimator),
            typeof(ScrollAnimationBehavior),
            new PropertyMetadata(
                default(object),
                AnimatorPropertyChangedCallback));

        public const double DefaultContentScrollingCoeficient = 0.625;

        public static ScrollViewerAnimator GetAnimator(DependencyObject obj)
        {
            return (ScrollViewerAnimator)obj.GetValue(AnimatorProperty);
        }

        public static void SetAnimator(DependencyObject obj, ScrollViewerAnimator value)
        {
            obj.SetValue(AnimatorProperty, value);
        }

        /// <summary>
        /// For a ListBox the new value is cast to ListBoxScrollAnimator and given the list box, and
        /// for a ScrollViewer it is given the viewer. Other elements and a cleared null value are
        /// ignored, and nothing is reset on the previous animator.
        /// </summary>
        private static void AnimatorPropertyChangedCallback(object e, DependencyPropertyChangedEventArgs args)
        {
            if (!(e is ScrollViewer scrollViewer))
            {
                if (e is ListBox listBox)
                {
                    if (args.NewValue == null)
                        return;

                    ((ListBoxScrollAnimator)args.NewValue).ListBox = listBox;
                }
                return;
            }

            if (args.NewValue == null)
                return;

            ((ScrollViewerAnimator)args.NewValue).ScrollViewer = scrollViewer;
        }

        public static DependencyProperty VerticalOffsetProperty = DependencyProperty.RegisterAttached(
            "VerticalOffset",
            typeof(double),
            typeof(ScrollAnimationBehavior),
            new UIPropertyMetadata(0.0, OnVerticalOffsetChanged));

        public static void SetVerticalOffset(FrameworkElement target, double value)
        {
            target.SetValue(VerticalOffsetProperty, value);
        }

        public static double GetVerticalOffset(FrameworkElement target)
        {
            return (double)target.GetValue(VerticalOffsetProperty);
        }

        private static void OnVerticalOffsetChanged(object target,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(target is ScrollViewer scrollViewer))
                return;

            // Each change of the value, including every frame of an animation on it, scrolls the
            // viewer; on any other element the value is stored but has no effect.
            scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
        }
    }
}
