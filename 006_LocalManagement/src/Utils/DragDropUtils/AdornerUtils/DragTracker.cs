using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LocalManagement.Utils.DragDropUtils.AdornerUtils
{
    /// <summary>
    /// Marks the tree item under a drag with a frame in its adorner layer: Detach puts the frame on
    /// (the item is detached from the normal look), Attach takes it off again.
    /// </summary>
    public class DragTracker : Adorner
    {
        public readonly TreeViewItem owner;

        private AdornerLayer adornerLayer;

        public DragTracker(TreeViewItem item)
            : base(item)
        {
            owner = item;
            IsHitTestVisible = false;
        }

        public void Detach()
        {
            adornerLayer = AdornerLayer.GetAdornerLayer(owner);
            adornerLayer?.Add(this);
        }

        public void Attach()
        {
            adornerLayer?.Remove(this);
            adornerLayer = null;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var size = AdornedElement.RenderSize;
            drawingContext.DrawRectangle(null, new Pen(SystemColors.HighlightBrush, 1), new Rect(0, 0, size.Width, size.Height));
        }
    }
}
