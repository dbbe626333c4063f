using System;

namespace PelneZa.Browser.Chromium
{
    /// <summary>
    /// 导航过程的状态标志
    /// </summary>
    [Flags]
    public enum NavigationEventsFlow
    {
        None = 0,
        Start = 1,
        Stop = 2,
        Network = 4
    }
}
