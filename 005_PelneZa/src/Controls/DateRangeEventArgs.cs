using System;

namespace PelneZa.Controls
{
    /// <summary>
    /// 日期范围改变的事件参数
    /// </summary>
    public class DateRangeEventArgs : EventArgs
    {
    }
}
