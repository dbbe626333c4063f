using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using LocalManagement.Utils.DragDropUtils.Enums;

namespace LocalManagement.Utils.DragDropUtils.AdornerUtils
{
    /// <summary>
    /// An adorner that highlights an insertion point in a <see cref="System.Windows.Controls.TreeView"/> control.
    /// </summary>
    public class TreeNodeInsertionAdorner : Adorner
    {
        private static readonly Pen InsertLinePen;
        private static readonly Pen BorderPen;
        private static readonly Pen InsertCirclePen;
        private static readonly SolidColorBrush InsertCircleBrush;
        private readonly AdornerLayer _adornerLayer;
        private readonly Rect _renderRect;
        private InsertionPosition _insertPosition;

        public InsertionPosition InsertPosition
        {
            get => _insertPosition;
            set
            {
                if (_insertPosition == value)
                    return;

                _insertPosition = value;

                InvalidateVisual();
            }
        }

        public TreeNodeInsertionAdorner(InsertionPosition insertPosition, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            // This goes through the setter, so a position equal to the enum default skips the
            // redraw; nothing is shown before the Add below anyway.
            InsertPosition = insertPosition;
            _adornerLayer = adornerLayer;
            // Hit testing is turned off so the adorner, which sits on top of the item, does not
            // take the mouse and drop events meant for the tree below it.
            IsHitTestVisible = false;
            _adornerLayer.Add(this);
            // The box is measured once, here, at a fixed height of 24; a width of 200 gives
            // (0,0)-(200,24), and later resizes of the item are not picked up.
            _renderRect = new Rect(0, 0, AdornedElement.RenderSize.Width, 24);
        }

        /// <summary>
        /// Removes this adorner from the adorner layer.
        /// </summary>
        public void Detach()
        {
            _adornerLayer.Remove(this);
        }

        /// <summary>
        /// Renders an adorner.
        /// </summary>
        /// <param name="drawingContext">The drawing context of the adorner.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (InsertPosition == InsertionPosition.IntoItem) // NOTE: we only draw a border around the item if it is being inserted into (not rearranged within the current level)
            {
                drawingContext.DrawRectangle(InsertCircleBrush, InsertCirclePen, _renderRect);
                return;
            }

            GetLineStartAndEnd(out var lineStart, out var lineEnd);

            DrawCenterLine(drawingContext, lineStart, lineEnd);
        }

        /// <summary>
        /// Draws the center line on the specified drawing context.
        /// </summary>
        /// <param name="drawingContext">The drawing context that the line will be drawn on.</param>
        /// <param name="lineStart">The start position.</param>
        /// <param name="lineEnd">The end position.</param>
        private static void DrawCenterLine(DrawingContext drawingContext, Point lineStart, Point lineEnd)
        {
            // Border lines one unit above and below frame the insertion line; a line at y = 24
            // gets borders at 23 and 25.
            var upperLinePointL = new Point(lineStart.X, lineStart.Y - 1);
            var upperLinePointR = new Point(lineEnd.X, lineEnd.Y - 1);
            var lowerLinePointL = new Point(lineStart.X, lineStart.Y + 1);
            var lowerLinePointR = new Point(lineEnd.X, lineEnd.Y + 1);
            drawingContext.DrawLine(BorderPen, upperLinePointL, upperLinePointR);
            drawingContext.DrawLine(InsertLinePen, lineStart, lineEnd);
            drawingContext.DrawLine(BorderPen, lowerLinePointL, lowerLinePointR);
        }

        private void GetLineStartAndEnd(out Point lineStart, out Point lineEnd)
        {
            lineStart = default;
            lineEnd = default;

            double y = 0;
            var size = AdornedElement.RenderSize;

            var width = size.Width;
            lineEnd.X = width;

            // Any other position keeps y at 0, the item's top edge; an item of 200x24 below gets
            // (0,24)-(200,24).
            if (InsertPosition == InsertionPosition.BelowItem)
                y = size.Height;

            lineStart.Y += y;
            lineEnd.Y += y;
        }
    }
}
