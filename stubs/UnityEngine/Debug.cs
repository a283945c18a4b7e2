// Stand-in for Unity's Debug and its log: lines go to the console and to Application.logMessageReceived.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>
	/// Each log call formats a line, echoes it to the console when Engine.LogEcho is set and hands
	/// it to Engine.raise_log. It then raises Application's log event, guarded so that a message
	/// logged by a listener is not passed to Application again.
	/// </summary>
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed at true, unlike Unity, where it is false in non-development player builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		#region Logging

		public static void Log(object message) { write(LogType.Log, to_text(message), null); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { write(LogType.Warning, to_text(message), null); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { write(LogType.Error, to_text(message), null); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogAssertion(object message) { write(LogType.Assert, to_text(message), null); }

		public static void LogException(Exception exception)
		{
			if (exception == null) { return; }
			write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		public static void Assert(bool condition)
		{
			if (!condition) { write(LogType.Assert, "Assertion failed", null); }
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition) { write(LogType.Assert, "Assertion failed: " + to_text(message), null); }
		}

		/// <summary>
		/// Draws nothing here.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0.0f)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0.0f)
		{
		}

		#endregion

		#region Output

		private static bool s_writing = false;

		private static string to_text(object message)
		{
			return message != null ? message.ToString() : "Null";
		}

		private static void write(LogType type, string condition, string stack_trace)
		{
			if (stack_trace == null)
			{
				stack_trace = type == LogType.Log || type == LogType.Warning ? string.Empty : new StackTrace(2, true).ToString();
			}

			string line;
			switch (type)
			{
				case LogType.Warning: line = "Warning: " + condition; break;
				case LogType.Error: line = "Error: " + condition; break;
				case LogType.Assert: line = "Assert: " + condition; break;
				case LogType.Exception: line = "Exception: " + condition + Environment.NewLine + stack_trace; break;
				default: line = condition; break;
			}

			if (Engine.LogEcho) { Console.Out.WriteLine(line); }
			Engine.raise_log(line);

			if (s_writing) { return; }
			s_writing = true;
			try
			{
				Application.raise_log_message(condition, stack_trace, type);
			}
			catch (Exception e)
			{
				if (Engine.LogEcho) { Console.Out.WriteLine("Exception: " + e); }
			}
			finally
			{
				s_writing = false;
			}
		}

		#endregion
	}
}
