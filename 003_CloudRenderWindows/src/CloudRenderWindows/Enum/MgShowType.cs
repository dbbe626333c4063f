namespace CloudRenderWindows.Enum
{
    /// <summary>
    /// 客户端弹窗类型（ShowSeatChange 的 type）
    /// </summary>
    public enum MgShowType
    {
        渲染 = 1
    }
}
