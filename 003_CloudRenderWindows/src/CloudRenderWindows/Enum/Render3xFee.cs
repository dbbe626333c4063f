namespace CloudRenderWindows.Enum
{
    /// <summary>
    /// 3x 任务费用状态（TaskFee）
    /// </summary>
    public enum Render3xFee
    {
        Unchanged = 0,
        Charged = 1,
        Visitor = 2
    }
}
