using NLog;

namespace KuWebHelper
{
    /// <summary>
    /// 日志辅助类（NLog）
    /// </summary>
    public static partial class LogHelper
    {
        /// <summary>
        /// 信息日志
        /// </summary>
        public static readonly Logger info = LogManager.GetLogger("info");

        public static void Info(string message)
        {
            info.Info(message);
        }

        public static void Info(string message, Logger logger)
        {
            logger.Info(message);
        }
    }
}
