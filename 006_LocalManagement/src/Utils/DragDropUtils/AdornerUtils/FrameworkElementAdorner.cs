using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace LocalManagement.Utils.DragDropUtils.AdornerUtils
{
    /// <summary>
    /// Shows a framework element (the drop preview) over the adorned element, at PositionX/PositionY
    /// relative to it.
    /// </summary>
    public class FrameworkElementAdorner : Adorner
    {
        private FrameworkElement child;

        public FrameworkElementAdorner(FrameworkElement adornerChildElement, UIElement adornedElement)
            : base(adornedElement)
        {
            child = adornerChildElement;
            AddLogicalChild(adornerChildElement);
            AddVisualChild(adornerChildElement);
            IsHitTestVisible = false;
        }

        public double PositionX { get; set; }

        public double PositionY { get; set; }

        protected override int VisualChildrenCount => child == null ? 0 : 1;

        protected override Visual GetVisualChild(int index)
        {
            return child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            child?.Measure(constraint);
            return child?.DesiredSize ?? new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child?.Arrange(new Rect(PositionX, PositionY, finalSize.Width, finalSize.Height));
            return finalSize;
        }

        /// <summary>
        /// Lets go of the shown element so it can be placed elsewhere.
        /// </summary>
        public void DisconnectChild()
        {
            if (child == null)
            {
                return;
            }
            RemoveLogicalChild(child);
            RemoveVisualChild(child);
            child = null;
        }
    }

    /// <summary>
    /// The mouse position on the screen in device pixels (user32).
    /// </summary>
    public static class Win32Mouse
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref System.Drawing.Point lpPoint);
    }
}
