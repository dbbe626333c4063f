using PelneZa;

namespace CloudRenderWindows.LocalTool
{
    /// <summary>
    /// 格式化后写入客户端日志
    /// </summary>
    public static class PrintLog
    {
        public static void Printf(string format, params object[] args)
        {
            GlobalInfo.Log.Info(string.Format(format, args));
        }
    }
}
