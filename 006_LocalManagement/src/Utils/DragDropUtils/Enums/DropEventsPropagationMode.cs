namespace LocalManagement.Utils.DragDropUtils.Enums
{
    /// <summary>
    /// Whether drop events handled by a behavior still go on to parent elements.
    /// </summary>
    public enum DropEventsPropagationMode
    {
        Default,
        NeverPropagate,
        AlwaysPropagate,
    }
}
