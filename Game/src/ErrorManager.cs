/*
 * Turns Unity log messages into a queue of errors. The static constructor subscribes to the log,
 * and the listener keeps every log type except plain logs without the [DEV] prefix. Callers read
 * the oldest error with peek and drop it with dismiss until HasErrors is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ErrorManager
{
	#region Classes

	public class Error
	{
		public Error(string message, LogType log_type)
		{
			// The message starts with the log text, so a [DEV] prefix on the condition still marks
			// the error as a dev log.
			IsDevLog = message.StartsWith(DEV_LOG_PREFIX, StringComparison.Ordinal);
			IsWhitelisted = Array.Exists(WHITELIST, x => message.Contains(x));
			LogType = log_type;
			Message = message;
		}

		public bool IsDevLog { get; private set; }
		public bool IsWhitelisted { get; private set; }
		public LogType LogType { get; private set; }
		public string Message { get; private set; }
	}

	#endregion

	#region Constants

	private const string DEV_LOG_PREFIX = "[DEV]";
	private static readonly string[] WHITELIST = new string[0];

	#endregion

	#region Variables and Properties

	private static Queue<Error> s_errors = new Queue<Error>();

	public static bool HasErrors
	{
		get { return s_errors.Count > 0; }
	}

	#endregion

	#region Events

	public static event Action<Error> on_error_enqueue_event = null;

	#endregion

	#region Setup

	static ErrorManager()
	{
		Application.logMessageReceived += on_log_message_received_listener;
	}

	public static void shut_down()
	{
		Application.logMessageReceived -= on_log_message_received_listener;
		// After this, nothing more is queued, because only the static constructor adds the
		// listener.
		s_errors.Clear();
	}

	#endregion

	#region Queue

	public static Error peek()
	{
		return HasErrors ? s_errors.Peek() : null;
	}

	public static void dismiss()
	{
		if (HasErrors)
		{
			s_errors.Dequeue();
		}
	}

	private static void enqueue(Error error)
	{
		s_errors.Enqueue(error);
		on_error_enqueue_event(error);
	}

	#endregion

	#region Listeners

	private static void on_log_message_received_listener(string condition, string stack_trace, LogType log_type)
	{
		// Nothing is queued while no handler listens, which also keeps enqueue from invoking a
		// null event.
		if (on_error_enqueue_event == null || (log_type == LogType.Log && !condition.StartsWith(DEV_LOG_PREFIX, StringComparison.Ordinal)))
		{
			return;
		}

		enqueue(new Error(condition + "\n" + stack_trace, log_type));
	}

	#endregion
}
