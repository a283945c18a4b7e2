/*
 * Base class for scene components that are reached through static members. Awake stores the
 * component in Instance, which Data also returns, and every static coroutine helper runs on that
 * instance. wait_to_call runs an action after a delay. Its ref overload first stops the coroutine
 * held in the caller's field, so that field holds at most one pending call. stop_all_coroutines
 * gives subclasses on_stop_all_coroutines to clear such fields, because the coroutines they refer
 * to are gone.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	#region Variables and Properties

	public static T Instance { get; set; }

	public static T Data
	{
		get { return Instance; }
	}

	#endregion

	#region Coroutines

	public static Coroutine start_coroutine(IEnumerator routine)
	{
		// Before Awake has run there is no instance: the routine is not started and null comes
		// back, so a ref field ends up null.
		if (Instance == null || routine == null)
		{
			return null;
		}

		return Instance.StartCoroutine(routine);
	}

	public static Coroutine start_coroutine(IEnumerator routine, ref Coroutine coroutine)
	{
		stop_coroutine(ref coroutine);
		coroutine = start_coroutine(routine);
		return coroutine;
	}

	public static void stop_coroutine(ref Coroutine coroutine)
	{
		if (coroutine != null && Instance != null)
		{
			Instance.StopCoroutine(coroutine);
		}

		coroutine = null;
	}

	public static void stop_all_coroutines()
	{
		if (Instance == null)
		{
			return;
		}

		Instance.StopAllCoroutines();

		MonoBehaviourSingleton<T> singleton = Instance as MonoBehaviourSingleton<T>;
		if (singleton != null)
		{
			singleton.on_stop_all_coroutines();
		}
	}

	public static Coroutine wait_to_call(Action action, float delay = 0.0f, bool end_of_frame = false)
	{
		return start_coroutine(wait_routine(action, delay, end_of_frame));
	}

	public static Coroutine wait_to_call(Action action, ref Coroutine coroutine, float delay = 0.0f, bool end_of_frame = false)
	{
		return start_coroutine(wait_routine(action, delay, end_of_frame), ref coroutine);
	}

	private static IEnumerator wait_routine(Action action, float delay, bool end_of_frame)
	{
		// A delay of 0 without end_of_frame still waits one frame, so the action never runs inside
		// the call that scheduled it.
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}
		else if (end_of_frame == false)
		{
			yield return null;
		}

		// With a positive delay and end_of_frame set, the routine waits both the seconds and then
		// the end of that frame.
		if (end_of_frame)
		{
			yield return GameHelper.WAIT_FOR_END_OF_FRAME;
		}

		action();
	}

	protected virtual void on_stop_all_coroutines()
	{
	}

	#endregion

	#region Editor

	public virtual void editor_validate()
	{
	}

	#endregion

	#region Messages

	protected virtual void Awake()
	{
		Instance = this as T;
	}

	#endregion
}
