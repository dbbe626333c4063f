namespace PelneZa.Controls
{
    /// <summary>
    /// 日历的显示层级
    /// </summary>
    public enum DisplayType
    {
        MonthDays,
        Months,
        Years,
        Decades
    }
}
