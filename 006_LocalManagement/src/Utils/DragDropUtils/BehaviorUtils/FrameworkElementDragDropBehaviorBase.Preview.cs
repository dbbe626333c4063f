using LocalManagement.Utils.DragDropUtils.AdornerUtils;

namespace LocalManagement.Utils.DragDropUtils.BehaviorUtils
{
    public abstract partial class FrameworkElementDragDropBehaviorBase
    {
        /// <summary>
        /// The drop preview shown over the target while dragging, or null.
        /// </summary>
        protected FrameworkElementAdorner mDropPreviewAdorner;
    }
}
