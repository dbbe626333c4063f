using NLog;

namespace PelneZa
{
    /// <summary>
    /// 日志（与 <see cref="MgLog"/> 同一个 NLog 记录器 "MyLog"）
    /// </summary>
    public static class LogUtil
    {
        public static ILogger Logger { get; } = LogManager.GetLogger("MyLog");

        public static void Error(System.Exception e) => Logger.Error(e);
    }
}
