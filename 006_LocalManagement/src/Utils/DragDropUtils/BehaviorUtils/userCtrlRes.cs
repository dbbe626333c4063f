namespace LocalManagement.Utils.DragDropUtils.BehaviorUtils
{
    /// <summary>
    /// Messages of the drag-and-drop behaviours.
    /// </summary>
    internal static class userCtrlRes
    {
        internal static string Behavior_DragSourceAdvisor_cannot_be_null => "DragSourceAdvisor cannot be null.";
    }
}
