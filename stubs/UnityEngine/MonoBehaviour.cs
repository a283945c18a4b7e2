// Stand-in for Unity's MonoBehaviour: the script base class, its life-cycle state and its coroutines.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		#region Variables and Properties

		internal bool m_awoken = false;
		internal bool m_enable_sent = false;
		internal bool m_started = false;

		#endregion

		#region Coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) { return null; }
			if (m_game_object == null || !m_game_object.is_live_active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.find_method(GetType(), methodName, value != null ? 1 : 0) ?? Engine.find_method(GetType(), methodName, -1);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (m_game_object == null || !m_game_object.is_live_active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			IEnumerator routine = Engine.invoke(method, this, method.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator;
			return routine == null ? null : Coroutines.start(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutines.stop(this, routine, null, null);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutines.stop(this, null, routine, null);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.stop(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			Coroutines.stop_all(this);
		}

		#endregion

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
