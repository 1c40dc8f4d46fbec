// Stand-in for UnityEngine.Debug: log lines to standard output; errors and exceptions are counted.
using System;

namespace UnityEngine
{
	/// <summary>Console logging with a level prefix.</summary>
	public static class Debug
	{
		static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message ?? "Null"));

		public static void Log(object message) => Write("[Log] ", message);
		/// <summary>
		/// The context object is ignored. Unity uses it to link the console entry to that object.
		/// </summary>
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Write("[Warning] ", message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message)
		{
			EngineHost.errorCount++;
			Write("[Error] ", message);
		}
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => LogError(exception);
		public static void LogException(Exception exception, Object context) => LogError(exception);
	}
}
