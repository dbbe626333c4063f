/*
 * Exposes one shared NLog logger, created when the class first initializes.
 */
using NLog;

namespace MiddleNetWork.Tools
{
    public abstract class LoggerManager
    {

        public static Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
