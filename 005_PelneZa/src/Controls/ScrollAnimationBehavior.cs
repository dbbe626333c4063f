/*
 * Attached properties link a ScrollViewerAnimator to a ScrollViewer and let a storyboard drive
 * scrolling. Setting Animator on a ScrollViewer hands the viewer to the animator and detaches any
 * previous one. The VerticalOffset attached property can be animated, and each change is forwarded
 * to ScrollToVerticalOffset, since ScrollViewer's own VerticalOffset is read-only.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelneZa.Controls
{
    public partial class ScrollAnimationBehavior
    {
        /// <summary>
        /// 默认内容水平/垂直位移系数
        /// </summary>
        public const double DefaultContentScrollingCoeficient = 0.625;

        static ScrollAnimationBehavior()
        {
            // The attached property is registered under the name "Animator" and is exposed through
            // the Animator accessors.
            AnimatorProperty = DependencyProperty.RegisterAttached("Animator", typeof(ScrollViewerAnimator), typeof(ScrollAnimationBehavior), new PropertyMetadata(null, OnAnimatorPropertyChanged));
            // VerticalOffset defaults to 0.0, and its callback receives each value the storyboard
            // produces.
            VerticalOffsetProperty = DependencyProperty.RegisterAttached("VerticalOffset", typeof(double), typeof(ScrollAnimationBehavior), new UIPropertyMetadata(0.0, OnVerticalOffsetPropertyChanged));
        }

        public static ScrollViewerAnimator GetAnimator(DependencyObject obj)
        {
            return (ScrollViewerAnimator)obj.GetValue(AnimatorProperty);
        }

        public static void SetAnimator(DependencyObject obj, ScrollViewerAnimator value)
        {
            obj.SetValue(AnimatorProperty, value);
        }

        private static void OnAnimatorPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old animator loses its viewer first, so its later AnimateScroll calls return
            // early.
            if (e.OldValue is ScrollViewerAnimator oldValue)
            {
                oldValue.ScrollViewer = null;
            }

            // A new animator is attached only when the target is a ScrollViewer. On any other
            // element the value is stored but the animator gets no viewer.
            if (e.NewValue is ScrollViewerAnimator newValue && sender is ScrollViewer scrollViewer)
            {
                newValue.ScrollViewer = scrollViewer;
            }
        }

        public static void SetVerticalOffset(FrameworkElement target, double value)
        {
            target.SetValue(VerticalOffsetProperty, value);
        }

        public static double GetVerticalOffset(FrameworkElement target)
        {
            return (double)target.GetValue(VerticalOffsetProperty);
        }

        private static void OnVerticalOffsetPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Values set on elements that are not a ScrollViewer are stored but move nothing.
            if (sender is ScrollViewer scrollViewer)
            {
                scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
            }
        }
    }
}
