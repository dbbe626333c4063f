using System;
using System.Windows;

namespace LocalManagement.Utils.DragDropUtils
{
    /// <summary>
    /// The drag side of a drag-drop behavior: the element dragged, its data and feedback.
    /// </summary>
    public interface IDragSourceAdvisor
    {
        FrameworkElement DragSource { get; set; }

        DataObject DragData { get; }

        DragDropEffects SupportedEffects { get; }

        bool IsDragFeedbackSupported { get; }

        FrameworkElement DragFeedback { get; }

        event EventHandler DragSourceChanged;

        void FinishDrag(DragDropEffects resultEffects);
    }
}
