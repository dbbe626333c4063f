using System;
using System.Windows;

namespace LocalManagement.Utils.DragDropUtils
{
    /// <summary>
    /// The drop side of a drag-drop behavior: the target, its feedback and the drop steps.
    /// </summary>
    public interface IDropTargetAdvisor
    {
        FrameworkElement DropTarget { get; set; }

        FrameworkElement DropFeedbackForValidData { get; set; }

        FrameworkElement DropFeedbackForInvalidData { get; set; }

        event EventHandler DropTargetChanged;

        bool IsValidDataObject(IDataObject obj);

        bool EnterDropMode(IDataObject obj);

        bool LeaveDropMode();

        bool CompleteDrop(IDataObject obj);
    }
}
