/*
 * Defines a minimal logging contract with per-level checks, format-style messages for the lower
 * levels, and errors logged from exceptions alone.
 */
namespace JalvoTra.Framework
{
	/// <summary>
	/// Simple interface for logging
	/// </summary>
	public interface ILog
	{
		bool IsDebugEnabled { get; }
		bool IsInfoEnabled { get; }
		bool IsWarnEnabled { get; }
		bool IsErrorEnabled { get; }

		void Debug( string message, params object[] args );
		void Info( string message, params object[] args );
		void Warn( string message, params object[] args );
		/// <summary>
		/// Error takes no message text or format arguments, only the exception itself.
		/// </summary>
		void Error( System.Exception exception );
	}
}
