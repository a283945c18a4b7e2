/*
 * Runs coroutines on one lazily created object that survives scene loads, filed by an owner and a
 * name, so starting a routine under a name already in use stops the older one first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
	#region Variables and Properties

	private static CoroutineManager s_instance = null;

	/// <summary>
	/// Per owner, the latest coroutine under each name; entries leave only through stop_coroutine.
	/// </summary>
	private Dictionary<object, Dictionary<string, Coroutine>> m_coroutines = new Dictionary<object, Dictionary<string, Coroutine>>();

	public static CoroutineManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject game_object = new GameObject("CoroutineManager");
				DontDestroyOnLoad(game_object);
				s_instance = game_object.AddComponent<CoroutineManager>();
			}

			return s_instance;
		}
	}

	#endregion

	#region Coroutines

	public Coroutine start_coroutine(object owner, string name, IEnumerator routine)
	{
		// Stopping first keeps at most one running routine per owner and name.
		stop_coroutine(owner, name);

		Dictionary<string, Coroutine> coroutines = null;
		if (!m_coroutines.TryGetValue(owner, out coroutines))
		{
			coroutines = new Dictionary<string, Coroutine>();
			m_coroutines[owner] = coroutines;
		}

		Coroutine coroutine = StartCoroutine(routine);
		coroutines[name] = coroutine;
		return coroutine;
	}

	public void stop_coroutine(object owner, string name)
	{
		Dictionary<string, Coroutine> coroutines = null;
		Coroutine coroutine = null;
		if (!m_coroutines.TryGetValue(owner, out coroutines) || !coroutines.TryGetValue(name, out coroutine))
		{
			return;
		}

		// A stored null is skipped here, but its name is still removed below.
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}

		coroutines.Remove(name);
	}

	#endregion
}
