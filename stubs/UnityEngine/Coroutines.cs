// Stand-in for Unity's coroutines: the yield instructions and the scheduler that resumes them each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	#region Yield Instructions

	/// <summary>
	/// Each coroutine keeps a stack of enumerators. A yielded enumerator is pushed and run until it
	/// ends. Any other yielded value becomes the wait that the passes after FixedUpdate, after
	/// Update and at end of frame test before resuming it. An exception is logged and ends the
	/// whole coroutine.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float m_wait_until;

		public WaitForSecondsRealtime(float time)
		{
			m_wait_until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_wait_until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private Func<bool> m_predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_predicate = predicate;
		}

		public override bool keepWaiting { get { return !m_predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private Func<bool> m_predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_predicate = predicate;
		}

		public override bool keepWaiting { get { return m_predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_is_done = false;

		public bool isDone { get { return m_is_done; } }
		/// <summary>
		/// Only 0 or 1 here, unlike Unity, which reports progress while the operation runs.
		/// </summary>
		public float progress { get { return m_is_done ? 1.0f : 0.0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		/// <summary>
		/// A handler added after the operation is done is never called here, whereas Unity calls
		/// such a handler at once.
		/// </summary>
		public event Action<AsyncOperation> completed;

		internal void complete()
		{
			if (m_is_done) { return; }
			m_is_done = true;
			Action<AsyncOperation> handler = completed;
			if (handler == null) { return; }
			try { handler(this); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;

		public Object asset { get { return m_asset; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_method_name;
		internal readonly List<IEnumerator> m_stack = new List<IEnumerator>();
		internal object m_wait;
		internal float m_resume_time;
		internal int m_yield_frame;
		internal long m_yield_tick;
		internal bool m_done;

		internal Coroutine()
		{
		}
	}

	#endregion

	internal static class Coroutines
	{
		#region Variables

		private static readonly List<Coroutine> s_running = new List<Coroutine>();
		private static long s_tick = 0;

		#endregion

		#region Starting and Stopping

		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine, string method_name)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.m_owner = owner;
			coroutine.m_routine = routine;
			coroutine.m_method_name = method_name;
			coroutine.m_stack.Add(routine);
			s_running.Add(coroutine);
			advance(coroutine);
			return coroutine;
		}

		internal static void stop(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine, string method_name)
		{
			for (int i = s_running.Count - 1; i >= 0; --i)
			{
				Coroutine c = s_running[i];
				if (c.m_owner != owner) { continue; }
				if (coroutine != null && c != coroutine) { continue; }
				if (routine != null && c.m_routine != routine) { continue; }
				if (method_name != null && c.m_method_name != method_name) { continue; }
				if (coroutine == null && routine == null && method_name == null) { continue; }
				finish(c);
			}
		}

		internal static void stop_all(MonoBehaviour owner)
		{
			for (int i = s_running.Count - 1; i >= 0; --i)
			{
				if (s_running[i].m_owner == (object)owner) { finish(s_running[i]); }
			}
		}

		internal static void clear()
		{
			s_running.Clear();
		}

		private static void finish(Coroutine coroutine)
		{
			coroutine.m_done = true;
			coroutine.m_stack.Clear();
			coroutine.m_wait = null;
			s_running.Remove(coroutine);
		}

		#endregion

		#region Resuming

		private static void advance(Coroutine coroutine)
		{
			while (!coroutine.m_done)
			{
				IEnumerator top = coroutine.m_stack[coroutine.m_stack.Count - 1];
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					finish(coroutine);
					return;
				}

				if (coroutine.m_done) { return; }
				if (!moved)
				{
					coroutine.m_stack.RemoveAt(coroutine.m_stack.Count - 1);
					if (coroutine.m_stack.Count == 0) { finish(coroutine); return; }
					continue;
				}

				object current = top.Current;
				if (current is IEnumerator nested)
				{
					coroutine.m_stack.Add(nested);
					continue;
				}

				coroutine.m_wait = current;
				coroutine.m_yield_frame = Time.frameCount;
				coroutine.m_yield_tick = s_tick;
				if (current is WaitForSeconds wait_for_seconds)
				{
					coroutine.m_resume_time = Time.time + wait_for_seconds.m_seconds;
				}
				return;
			}
		}

		/// <summary>
		/// The pass after Update: coroutines waiting for the next frame, for seconds, for another
		/// coroutine or for an operation.
		/// </summary>
		internal static void resume_frame()
		{
			long tick = ++s_tick;
			foreach (Coroutine c in s_running.ToArray())
			{
				if (c.m_done || c.m_yield_tick >= tick) { continue; }
				object wait = c.m_wait;
				if (wait is WaitForEndOfFrame || wait is WaitForFixedUpdate) { continue; }
				if (wait is WaitForSeconds && Time.time < c.m_resume_time) { continue; }
				if (wait is Coroutine other && !other.m_done) { continue; }
				if (wait is AsyncOperation operation && !operation.isDone) { continue; }
				if (c.m_yield_frame >= Time.frameCount && !(wait is Coroutine) && !(wait is AsyncOperation)) { continue; }
				advance(c);
			}
		}

		internal static void resume_end_of_frame()
		{
			resume_kind<WaitForEndOfFrame>();
		}

		internal static void resume_fixed_update()
		{
			resume_kind<WaitForFixedUpdate>();
		}

		private static void resume_kind<T>()
		{
			long tick = ++s_tick;
			foreach (Coroutine c in s_running.ToArray())
			{
				if (!c.m_done && c.m_yield_tick < tick && c.m_wait is T) { advance(c); }
			}
		}

		#endregion
	}
}
