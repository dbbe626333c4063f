using System.Runtime.InteropServices;
using LocalManagement.Utils.DragDropUtils.AdornerUtils;

namespace LocalManagement.Utils.DragDropUtils.BehaviorUtils
{
    public abstract partial class TreeViewDragDropBehaviorBase
    {
        /// <summary>
        /// The drop preview shown over the target while dragging, or null.
        /// </summary>
        private FrameworkElementAdorner mDropPreviewAdorner;

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out System.Drawing.Point lpPoint);
    }
}
