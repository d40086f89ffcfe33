using System;

namespace JalvoTra.Framework
{
    /// <summary>
    /// No logger implementation that captures no information.
    /// </summary>
    public class NullLogger : ILog
    {
        /// <summary>
        /// Gets whether debug logging is enabled
        /// </summary>
        public bool IsDebugEnabled { get { return false; } }

        /// <summary>
        /// Gets whether info logging is enabled
        /// </summary>
        public bool IsInfoEnabled { get { return false; } }

        /// <summary>
        /// Gets whether warn logging is enabled
        /// </summary>
        public bool IsWarnEnabled { get { return false; } }

        /// <summary>
        /// Gets whether error logging is enabled
        /// </summary>
        public bool IsErrorEnabled { get { return false; } }

        /// <summary>
        /// Logs the message provided at debug level
        /// </summary>
        /// <param name="message">the message to record</param>
        /// <param name="args">any arguments to the message</param>
        public void Debug(string message, params object[] args) { }

        /// <summary>
        /// Logs the message provided at info level
        /// </summary>
        /// <param name="message">the message to record</param>
        /// <param name="args">any arguments to the message</param>
        public void Info(string message, params object[] args) { }

        /// <summary>
        /// Logs the message provided at warn level
        /// </summary>
        /// <param name="message">the message to record</param>
        /// <param name="args">any arguments to the message</param>
        public void Warn(string message, params object[] args) { }

        /// <summary>
        /// Logs the exception provided
        /// </summary>
        /// <param name="exception">the exception to record</param>
        public void Error(Exception exception) { }
    }
}
