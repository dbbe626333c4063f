namespace LocalManagement.Utils.DragDropUtils.Enums
{
    /// <summary>
    /// Where a dragged tree node goes relative to the node under the pointer.
    /// </summary>
    public enum InsertionPosition
    {
        AboveItem,
        BelowItem,
        UnderItem,
        IntoItem,
    }
}
