/*
 * Turns Unity's pause messages into pause and resume events, timing each pause with real time
 * since startup so that a resume after more than thirty minutes away is flagged as a new session.
 * Quitting is forwarded as its own event.
 */
using System;
using UnityEngine;

public class SessionManager : MonoBehaviourSingleton<SessionManager>
{
	#region Constants

	private const float NEW_SESSION_SECONDS = 30 * 60;

	#endregion

	#region Variables and Properties

	private float m_time_paused = 0.0f;
	private bool m_is_paused = false;

	#endregion

	#region Events

	public static event Action<bool> OnApplicationPauseEvent = null;
	public static event Action OnApplicationQuitEvent = null;
	public static event Action<bool> OnApplicationResumeEvent = null;

	#endregion

	#region Messages

	private void OnApplicationPause(bool is_paused)
	{
		// Repeated messages with the same state are dropped, so listeners hear each pause and each
		// resume once.
		if (is_paused == m_is_paused)
		{
			return;
		}

		m_is_paused = is_paused;

		if (is_paused)
		{
			m_time_paused = Time.realtimeSinceStartup;
			if (OnApplicationPauseEvent != null)
			{
				OnApplicationPauseEvent(false);
			}
		}
		else
		{
			// Realtime keeps counting while paused, so a 1900-second absence exceeds the
			// 1800-second limit and gives true.
			bool is_new_session_on_return = (Time.realtimeSinceStartup - m_time_paused) > NEW_SESSION_SECONDS;
			if (OnApplicationResumeEvent != null)
			{
				OnApplicationResumeEvent(is_new_session_on_return);
			}
		}
	}

	private void OnApplicationQuit()
	{
		if (OnApplicationQuitEvent != null)
		{
			OnApplicationQuitEvent();
		}
	}

	#endregion
}
