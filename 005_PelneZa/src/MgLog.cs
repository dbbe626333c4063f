/*
 * Forwards log calls to one NLog logger fetched by name when the instance is built. Each of the
 * six levels has three overloads: the exception alone, a message with an optional exception, and a
 * message with an exception plus format arguments. All of them pass straight through to the
 * matching logger method.
 */
using NLog;
using System;

namespace PelneZa
{
    /// <summary>
    /// 基于 <see href="https://nlog-project.org/"/> 的日志。
    /// </summary>
    public class MgLog : Singleton<MgLog>, IMgLog
    {
        /// <summary>
        /// Assigned only in the constructor, and every method forwards here, so filtering and
        /// output targets come from the NLog configuration.
        /// </summary>
        private readonly Logger _logger;

        public void Trace(Exception e) => _logger.Trace(e);
        /// <summary>
        /// NLog takes the exception before the message, so each wrapper swaps the argument order.
        /// </summary>
        public void Trace(string message, Exception e = null) => _logger.Trace(e, message);
        public void Trace(string message, Exception e, params object[] args) => _logger.Trace(e, message, args);

        public void Debug(Exception e) => _logger.Debug(e);
        public void Debug(string message, Exception e = null) => _logger.Debug(e, message);
        public void Debug(string message, Exception e, params object[] args) => _logger.Debug(e, message, args);

        public void Info(Exception e) => _logger.Info(e);
        public void Info(string message, Exception e = null) => _logger.Info(e, message);
        public void Info(string message, Exception e, params object[] args) => _logger.Info(e, message, args);

        public void Error(Exception e) => _logger.Error(e);
        public void Error(string message, Exception e = null) => _logger.Error(e, message);
        public void Error(string message, Exception e, params object[] args) => _logger.Error(e, message, args);

        public void Warn(Exception e) => _logger.Warn(e);
        public void Warn(string message, Exception e = null) => _logger.Warn(e, message);
        public void Warn(string message, Exception e, params object[] args) => _logger.Warn(e, message, args);

        public void Fatal(Exception e) => _logger.Fatal(e);
        public void Fatal(string message, Exception e = null) => _logger.Fatal(e, message);
        public void Fatal(string message, Exception e, params object[] args) => _logger.Fatal(e, message, args);

        public MgLog()
        {
            // The name MyLog decides which NLog configuration rules govern this logger.
            _logger = LogManager.GetLogger("MyLog"); 
        }
    }
}
