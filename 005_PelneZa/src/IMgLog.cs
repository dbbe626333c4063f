/*
 * Declares a disposable logger with six levels. Each level has the same three overloads: an
 * exception alone, a message with an optional exception, and a message with an exception followed
 * by extra arguments.
 */
using System;

namespace PelneZa
{
    /// <summary>
    /// 日志记录器
    /// </summary>
    public interface IMgLog: ISingleton, IDisposable
    {
        void Trace(Exception e);
        void Trace(string message, Exception e = null);
        /// <summary>
        /// Extra arguments bind only after the exception slot, so a call without an error passes
        /// null there, e.g. Trace("{0} done", null, 3).
        /// </summary>
        void Trace(string message, Exception e, params object[] args);
        void Debug(Exception e);
        void Debug(string message, Exception e = null);
        void Debug(string message, Exception e, params object[] args);
        void Info(Exception e);
        void Info(string message, Exception e = null);
        void Info(string message, Exception e, params object[] args);
        void Error(Exception e);
        void Error(string message, Exception e = null);
        void Error(string message, Exception e, params object[] args);
        void Warn(Exception e);
        void Warn(string message, Exception e = null);
        void Warn(string message, Exception e, params object[] args);
        void Fatal(Exception e);
        void Fatal(string message, Exception e = null);
        void Fatal(string message, Exception e, params object[] args);
    }
}
