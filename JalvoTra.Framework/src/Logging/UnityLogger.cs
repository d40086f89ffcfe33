using System;
using JalvoTra.Framework;
using UnityEngine;

namespace JalvoTra.Framework.Logging
{
    /// <summary>
    /// Provides a basic logger in a unity environment
    /// </summary>
    public class UnityLogger : ILog
    {
        private readonly string _typeName;
        private readonly string _dateFormat;

        /// <summary>
        /// Initializes a new instance of the UnityLogger class
        /// </summary>
        /// <param name="type">The type to use the logger for</param>
        /// <param name="logLevel">The log level for this logger instance</param>
        public UnityLogger(Type type, LogLevel logLevel = LogLevel.Info, string dateFormat = "yyyy-MM-dd HH:mm:ss.FFFF")
        {
            _typeName = type.Name;

            if(string.IsNullOrEmpty(dateFormat))
            {
                _dateFormat = "yyyy-MM-dd HH:mm:ss.FFFF";
            }
            else
            {
                _dateFormat = dateFormat;
            }

            this.IsDebugEnabled = false;
            this.IsInfoEnabled = false;
            this.IsWarnEnabled = false;
            this.IsErrorEnabled = false;
            switch (logLevel)
            {
                case LogLevel.Debug:
                    this.IsDebugEnabled = true;
                    this.IsInfoEnabled = true;
                    this.IsWarnEnabled = true;
                    this.IsErrorEnabled = true;
                    break;

                case LogLevel.Info:
                    this.IsInfoEnabled = true;
                    this.IsWarnEnabled = true;
                    this.IsErrorEnabled = true;
                    break;

                case LogLevel.Warn:
                    this.IsWarnEnabled = true;
                    this.IsErrorEnabled = true;
                    break;

                case LogLevel.Error:
                    this.IsErrorEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Gets whether the logger is enabled for debug logging.
        /// </summary>
        public bool IsDebugEnabled { get; private set; }

        /// <summary>
        /// Gets whether the logger is enabled for info logging
        /// </summary>
        public bool IsInfoEnabled { get; private set; }

        /// <summary>
        /// Gets whether the logger is enabled for warn logging
        /// </summary>
        public bool IsWarnEnabled { get; private set; }

        /// <summary>
        /// Gets whether the logger is enabled for error logging
        /// </summary>
        public bool IsErrorEnabled { get; private set; }

        /// <summary>
        /// Logs the message provided at debug level
        /// </summary>
        /// <param name="message">the message to record</param>
        /// <param name="args">any arguments to the message</param>
        public void Debug(string message, params object[] args)
        {
            if(!this.IsDebugEnabled || string.IsNullOrEmpty(message))
            {
                return;
            }

            UnityEngine.Debug.Log(string.Format("{0}|DEBUG|{1}|{2}", DateTime.Now.ToString(_dateFormat), _typeName, string.Format(message, args)));
        }

        /// <summary>
        /// Logs the message provided at info level
        /// </summary>
        /// <param name="message">the message to record</param>
        /// <param name="args">any arguments to the message</param>
        public void Info(string message, params object[] args)
        {
            if(!this.IsInfoEnabled || string.IsNullOrEmpty(message))
            {
                return;
            }

            UnityEngine.Debug.Log(string.Format("{0}|INFO|{1}|{2}", DateTime.Now.ToString(_dateFormat), _typeName, string.Format(message, args)));
        }

        /// <summary>
        /// Logs the message provided at warn level
        /// </summary>
        /// <param name="message">the message to record</param>
        /// <param name="args">any arguments to the message</param>
        public void Warn(string message, params object[] args)
        {
            if (!this.IsWarnEnabled || string.IsNullOrEmpty(message))
            {
                return;
            }

            UnityEngine.Debug.Log(string.Format("{0}|WARN|{1}|{2}", DateTime.Now.ToString(_dateFormat), _typeName, string.Format(message, args)));
        }

        /// <summary>
        /// Logs the exception provided
        /// </summary>
        /// <param name="exception">the exception to record</param>
        public void Error(Exception exception)
        {
            if(!this.IsErrorEnabled || exception == null)
            {
                return;
            }

            UnityEngine.Debug.Log(string.Format("{0}|ERROR|{1}|{2}", DateTime.Now.ToString(_dateFormat), _typeName, exception.ToString()));
        }
    }
}
