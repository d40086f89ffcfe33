namespace JalvoTra.Framework.Logging
{
	/// <summary>
	/// Log levels
	/// </summary>
	public enum LogLevel
	{
		Debug,
		Info,
		Warn,
		Error,
		Off
	}
}
