// Stand-in for the Unity engine's player loop (not Unity API): the live objects, the script life cycle,
// the frame loop and its clock, used by the console player, the game's start class and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds every live GameObject and MonoBehaviour and drives them by reflection. start runs the
	/// start-up methods once, each step runs one frame on a fixed clock, quit sends the closing
	/// messages and destroys everything, and reset clears all state so that start can run again.
	/// Messages are found by name through the script's class hierarchy and cached, and exceptions
	/// they throw are logged and swallowed. Destroy is deferred to the end of a frame, while
	/// destroy_now, which quit also uses, sends OnDisable to the whole subtree before any
	/// OnDestroy.
	/// </summary>
	public static class Engine
	{
		#region Variables and Properties

		public static float FrameStep = 1.0f / 30.0f;
		public static bool IsQuitRequested = false;
		public static bool HasQuit = false;
		public static bool LogEcho = true;
		public static string DataPath = null;

		public static int FrameCount { get { return Time.frameCount; } }

		public static event Action<string> on_log;

		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<KeyValuePair<Object, double>> s_pending_destroys = new List<KeyValuePair<Object, double>>();
		private static readonly List<AsyncOperation> s_pending_operations = new List<AsyncOperation>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		private static bool s_started = false;

		#endregion

		#region Driver

		/// <summary>
		/// Calls every static [RuntimeInitializeOnLoadMethod] method of the loaded assemblies, the
		/// BeforeSceneLoad ones first, once.
		/// </summary>
		public static void start()
		{
			if (s_started) { return; }
			s_started = true;

			try { Assembly.Load("Game"); }
			catch (Exception) { }

			List<MethodInfo> before = new List<MethodInfo>();
			List<MethodInfo> after = new List<MethodInfo>();
			string stubs = typeof(Engine).Assembly.GetName().Name;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic) { continue; }
				if (assembly != typeof(Engine).Assembly && !assembly.GetReferencedAssemblies().Any(x => x.Name == stubs)) { continue; }
				foreach (Type type in loadable_types(assembly))
				{
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						RuntimeInitializeOnLoadMethodAttribute attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (attribute == null || method.GetParameters().Length != 0) { continue; }
						(attribute.loadType == RuntimeInitializeLoadType.BeforeSceneLoad ? before : after).Add(method);
					}
				}
			}

			foreach (MethodInfo method in before.Concat(after))
			{
				invoke(method, null, null);
			}
		}

		internal static IEnumerable<Type> loadable_types(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(x => x != null);
			}
		}

		/// <summary>
		/// One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines,
		/// deferred destroys, then the clock advances.
		/// </summary>
		public static void step()
		{
			// Each frame advances the clocks by FrameStep, scaled by Time.timeScale for game time,
			// rather than by measured wall-clock time as in Unity. With the default of 1/30,
			// run_seconds(1) runs 30 frames.
			Time.s_delta_time = FrameStep * Time.timeScale;
			Time.s_unscaled_delta_time = FrameStep;

			run_starts();

			float fixed_step = Time.fixedDeltaTime;
			int fixed_count = 0;
			while (fixed_step > 0.0f && Time.s_fixed_time + fixed_step <= Time.s_time + 1E-06 && fixed_count < 100)
			{
				Time.s_fixed_time += fixed_step;
				Time.s_in_fixed_update = true;
				try { call_all("FixedUpdate"); }
				finally { Time.s_in_fixed_update = false; }
				Coroutines.resume_fixed_update();
				++fixed_count;
			}
			if (fixed_count == 100) { Time.s_fixed_time = Time.s_time; }

			call_all("Update");
			Coroutines.resume_frame();
			call_all("LateUpdate");
			Coroutines.resume_end_of_frame();

			run_destroys();

			AsyncOperation[] operations = s_pending_operations.ToArray();
			s_pending_operations.Clear();
			foreach (AsyncOperation operation in operations) { operation.complete(); }

			s_behaviours.RemoveAll(x => x.m_destroyed);
			s_objects.RemoveAll(x => x.m_destroyed);

			Time.s_time += Time.s_delta_time;
			Time.s_unscaled_time += FrameStep;
			Time.s_frame_count++;
		}

		public static void run_frames(int n)
		{
			for (int i = 0; i < n && !IsQuitRequested && !HasQuit; ++i)
			{
				step();
			}
		}

		public static void run_seconds(float seconds)
		{
			run_frames((int)Math.Ceiling(seconds / FrameStep - 1E-04));
		}

		public static bool run_until(Func<bool> condition, float max_seconds)
		{
			double end = Time.s_unscaled_time + max_seconds;
			while (!condition())
			{
				if (Time.s_unscaled_time >= end - 1E-06 || IsQuitRequested || HasQuit) { return false; }
				step();
			}
			return true;
		}

		public static void pause(bool paused)
		{
			if (paused)
			{
				send_to_all("OnApplicationFocus", false);
				send_to_all("OnApplicationPause", true);
			}
			else
			{
				send_to_all("OnApplicationPause", false);
				send_to_all("OnApplicationFocus", true);
			}
		}

		/// <summary>
		/// OnApplicationQuit to every live behaviour, PlayerPrefs saved, then every object destroyed
		/// with OnDisable and OnDestroy.
		/// </summary>
		public static void quit()
		{
			if (HasQuit) { return; }
			foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
			{
				if (!behaviour.m_destroyed && behaviour.gameObject.is_live_active) { call(behaviour, "OnApplicationQuit", null); }
			}
			PlayerPrefs.Save();
			foreach (GameObject root in roots().ToArray())
			{
				destroy_now(root, true);
			}
			HasQuit = true;
		}

		/// <summary>
		/// Destroys every object without messages and clears the clock, the placeholder cache, the
		/// random state and the quit flags, so that the game can start again in the same process.
		/// </summary>
		public static void reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component component in go.m_components) { component.m_destroyed = true; }
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_pending_destroys.Clear();
			s_pending_operations.Clear();
			Coroutines.clear();
			Time.reset();
			Resources.clear_cache();
			Random.InitState(Random.DEFAULT_SEED);
			PlayerPrefs.reload();
			Application.clear_log_listeners();
			IsQuitRequested = false;
			HasQuit = false;
			s_started = false;
		}

		public static IEnumerable<GameObject> all_objects(bool include_inactive)
		{
			return s_objects.Where(x => !x.m_destroyed && !x.m_is_asset && (include_inactive || x.activeInHierarchy)).ToList();
		}

		internal static void raise_log(string line)
		{
			on_log?.Invoke(line);
		}

		#endregion

		#region Registry

		internal static void register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static void register(MonoBehaviour behaviour)
		{
			s_behaviours.Add(behaviour);
		}

		internal static void add_operation(AsyncOperation operation)
		{
			s_pending_operations.Add(operation);
		}

		internal static List<GameObject> roots()
		{
			return s_objects.Where(x => !x.m_destroyed && !x.m_is_asset && x.transform.parent == null).ToList();
		}

		internal static GameObject find_breadth_first(Func<GameObject, bool> predicate)
		{
			Queue<GameObject> queue = new Queue<GameObject>(roots().Where(x => x.activeInHierarchy));
			while (queue.Count > 0)
			{
				GameObject go = queue.Dequeue();
				if (predicate(go)) { return go; }
				foreach (Transform child in go.transform.m_children)
				{
					if (child.gameObject.activeInHierarchy) { queue.Enqueue(child.gameObject); }
				}
			}
			return null;
		}

		internal static List<Object> find_objects(Type type, bool include_inactive, bool first_only)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || go.m_is_asset || (!include_inactive && !go.activeInHierarchy)) { continue; }
				if (type.IsInstanceOfType(go)) { found.Add(go); }
				foreach (Component component in go.m_components)
				{
					if (!component.m_destroyed && type.IsInstanceOfType(component)) { found.Add(component); }
				}
				if (first_only && found.Count > 0) { break; }
			}
			return found;
		}

		internal static void remove_reference<T>(List<T> list, T item) where T : class
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (ReferenceEquals(list[i], item)) { list.RemoveAt(i); return; }
			}
		}

		internal static int index_of_reference<T>(List<T> list, T item) where T : class
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (ReferenceEquals(list[i], item)) { return i; }
			}
			return -1;
		}

		private static List<GameObject> subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Stack<GameObject> stack = new Stack<GameObject>();
			stack.Push(root);
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				list.Add(go);
				for (int i = go.transform.m_children.Count - 1; i >= 0; --i) { stack.Push(go.transform.m_children[i].gameObject); }
			}
			return list;
		}

		#endregion

		#region Life Cycle

		internal static Component create_component(Type type)
		{
			try
			{
				return (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static void on_component_added(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null || !component.gameObject.is_live_active) { return; }
			behaviour.m_awoken = true;
			call(behaviour, "Awake", null);
			refresh_enabled(behaviour);
		}

		/// <summary>
		/// After an activation change under root: Awake (once) and OnEnable for behaviours that are now
		/// live, OnDisable and the end of their coroutines for those that are not.
		/// </summary>
		internal static void refresh_active(GameObject root)
		{
			foreach (GameObject go in subtree(root))
			{
				foreach (Component component in go.m_components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour == null || behaviour.m_destroyed || go.m_destroyed) { continue; }
					if (go.is_live_active)
					{
						if (!behaviour.m_awoken)
						{
							behaviour.m_awoken = true;
							call(behaviour, "Awake", null);
						}
						refresh_enabled(behaviour);
					}
					else
					{
						if (behaviour.m_enable_sent)
						{
							behaviour.m_enable_sent = false;
							call(behaviour, "OnDisable", null);
						}
						Coroutines.stop_all(behaviour);
					}
				}
			}
		}

		internal static void refresh_enabled(MonoBehaviour behaviour)
		{
			if (behaviour.m_destroyed || !behaviour.m_awoken || !behaviour.gameObject.is_live_active) { return; }
			if (behaviour.m_enabled && !behaviour.m_enable_sent)
			{
				behaviour.m_enable_sent = true;
				call(behaviour, "OnEnable", null);
			}
			else if (!behaviour.m_enabled && behaviour.m_enable_sent)
			{
				behaviour.m_enable_sent = false;
				call(behaviour, "OnDisable", null);
			}
		}

		private static bool is_running(MonoBehaviour behaviour)
		{
			return !behaviour.m_destroyed && behaviour.m_enable_sent && behaviour.gameObject.is_live_active;
		}

		private static void run_starts()
		{
			for (int pass = 0; pass < 10; ++pass)
			{
				bool any = false;
				foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
				{
					if (behaviour.m_started || !is_running(behaviour)) { continue; }
					behaviour.m_started = true;
					any = true;
					IEnumerator routine = call_result(behaviour, "Start") as IEnumerator;
					if (routine != null && is_running(behaviour)) { Coroutines.start(behaviour, routine, null); }
				}
				if (!any) { return; }
			}
		}

		private static void call_all(string method_name)
		{
			foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
			{
				if (behaviour.m_started && is_running(behaviour)) { call(behaviour, method_name, null); }
			}
		}

		private static void send_to_all(string method_name, bool value)
		{
			foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
			{
				if (!behaviour.m_destroyed && behaviour.gameObject.is_live_active) { call(behaviour, method_name, new object[] { value }); }
			}
		}

		#endregion

		#region Messages

		/// <summary>
		/// The method of that name most derived in the script's class hierarchy, of any access level,
		/// taking arg_count parameters (-1: none or one).
		/// </summary>
		internal static MethodInfo find_method(Type type, string name, int arg_count)
		{
			(Type, string, int) key = (type, name, arg_count);
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) { return found; }

			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name != name || method.IsGenericMethodDefinition) { continue; }
					int count = method.GetParameters().Length;
					if (arg_count < 0 ? count <= 1 : count == arg_count) { found = method; break; }
				}
			}
			s_methods[key] = found;
			return found;
		}

		internal static object invoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		private static bool call(MonoBehaviour behaviour, string method_name, object[] args)
		{
			MethodInfo method = find_method(behaviour.GetType(), method_name, args == null ? 0 : args.Length);
			if (method == null) { return false; }
			invoke(method, behaviour, args);
			return true;
		}

		private static object call_result(MonoBehaviour behaviour, string method_name)
		{
			MethodInfo method = find_method(behaviour.GetType(), method_name, 0);
			return method == null ? null : invoke(method, behaviour, null);
		}

		internal static bool send_message(GameObject go, string method_name, object value)
		{
			if (!go.is_live_active) { return false; }
			bool received = false;
			foreach (Component component in go.m_components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour == null || behaviour.m_destroyed) { continue; }
				MethodInfo method = null;
				if (value != null) { method = find_method(behaviour.GetType(), method_name, 1); }
				if (method == null) { method = find_method(behaviour.GetType(), method_name, 0); }
				if (method == null) { continue; }
				received = true;
				invoke(method, behaviour, method.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			return received;
		}

		#endregion

		#region Destruction

		internal static void destroy_later(Object obj, float delay)
		{
			s_pending_destroys.Add(new KeyValuePair<Object, double>(obj, delay > 0.0f ? Time.s_time + delay : -1.0));
		}

		private static void run_destroys()
		{
			List<KeyValuePair<Object, double>> due = s_pending_destroys.Where(x => x.Value <= Time.s_time).ToList();
			s_pending_destroys.RemoveAll(x => x.Value <= Time.s_time);
			foreach (KeyValuePair<Object, double> entry in due)
			{
				if (!entry.Key.m_destroyed) { destroy_now(entry.Key, true); }
			}
		}

		internal static void destroy_now(Object obj, bool send_messages)
		{
			if (obj.m_destroyed) { return; }

			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> objects = subtree(go);
				if (send_messages)
				{
					foreach (GameObject g in objects)
					{
						foreach (Component component in g.m_components.ToArray())
						{
							if (component is MonoBehaviour behaviour && behaviour.m_enable_sent && !behaviour.m_destroyed)
							{
								behaviour.m_enable_sent = false;
								call(behaviour, "OnDisable", null);
							}
						}
					}
					foreach (GameObject g in objects)
					{
						foreach (Component component in g.m_components.ToArray())
						{
							if (component is MonoBehaviour behaviour && behaviour.m_awoken && !behaviour.m_destroyed) { call(behaviour, "OnDestroy", null); }
						}
					}
				}
				foreach (GameObject g in objects)
				{
					g.m_destroyed = true;
					foreach (Component component in g.m_components)
					{
						component.m_destroyed = true;
						if (component is MonoBehaviour behaviour) { Coroutines.stop_all(behaviour); }
					}
				}
				go.transform.detach();
				return;
			}

			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}

			Component part = obj as Component;
			if (part != null)
			{
				MonoBehaviour behaviour = part as MonoBehaviour;
				if (behaviour != null && send_messages)
				{
					if (behaviour.m_enable_sent)
					{
						behaviour.m_enable_sent = false;
						call(behaviour, "OnDisable", null);
					}
					if (behaviour.m_awoken) { call(behaviour, "OnDestroy", null); }
				}
				part.m_destroyed = true;
				if (behaviour != null) { Coroutines.stop_all(behaviour); }
				if (part.m_game_object != null) { remove_reference(part.m_game_object.m_components, part); }
				return;
			}

			obj.m_destroyed = true;
		}

		#endregion

		#region Instantiation

		/// <summary>
		/// A deep copy of the original's hierarchy: each component made anew and given the original's
		/// serialized fields, references inside the copy pointing at the copy.
		/// </summary>
		internal static Object instantiate(Object original, Transform parent, bool world_space, bool use_pose, Vector3 position, Quaternion rotation)
		{
			if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }

			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.clone_plain();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = clone_object(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform)) { Serialization.copy_fields(pair.Key, pair.Value, map, 0); }
			}
			clone.name = source.name + "(Clone)";

			Transform transform = clone.transform;
			if (parent != null)
			{
				transform.attach(parent);
				if (use_pose)
				{
					transform.position = position;
					transform.rotation = rotation;
				}
				else if (world_space)
				{
					transform.position = source.transform.position;
					transform.rotation = source.transform.rotation;
				}
			}
			else
			{
				transform.localPosition = use_pose ? position : source.transform.position;
				transform.localRotation = use_pose ? rotation : source.transform.rotation;
			}

			refresh_active(clone);
			return original is GameObject ? clone : map[original];
		}

		private static GameObject clone_object(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name, false);
			clone.m_active_self = source.m_active_self;
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			map[source] = clone;
			map[source.transform] = clone.transform;

			foreach (Component component in source.m_components)
			{
				if (component is Transform || component.m_destroyed) { continue; }
				Component copy = create_component(component.GetType());
				if ((object)copy == null) { continue; }
				if (component is Behaviour behaviour) { ((Behaviour)copy).m_enabled = behaviour.m_enabled; }
				clone.attach(copy);
				map[component] = copy;
			}

			foreach (Transform child in source.transform.m_children)
			{
				if (child.gameObject.m_destroyed) { continue; }
				clone_object(child.gameObject, map).transform.attach(clone.transform);
			}
			return clone;
		}

		#endregion
	}
}
