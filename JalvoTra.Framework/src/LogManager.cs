using System;

namespace JalvoTra.Framework
{
    /// <summary>
    /// Provides a single point for log level configuration
    /// </summary>
    public class LogManager
    {
        private static readonly ILog _logger = new NullLogger();

        /// <summary>
        /// Gets or sets the log provider
        /// </summary>
        public static Func<Type, ILog> GetLogger = type => _logger;

        /// <summary>
        /// Delegate that takes one argument and returns a result
        /// </summary>
        public delegate TResult Func<T, TResult>(T arg);
    }
}
