/*
 * Static helpers and extension methods for the game: singleton creation with a name-keyed
 * registry, name-sorted component searches, shuffling, destruction that works in play and edit
 * mode, reparenting, nearest-target and raycast picks, delayed and pause-aware callbacks, and
 * resource-change list helpers. Most members stand alone. The sorted searches build on
 * get_components_in_direct_children, and the destroy_* methods go through destroy. wait_to_call
 * and wait_while_paused run private coroutines on the caller's MonoBehaviour, so stopping that
 * script's coroutines cancels them. The only shared mutable state is the singleton registry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameHelper
{
	#region Variables and Properties

	/// <summary>
	/// Maximum ray length in world units for get_object_from_screen_position; colliders further
	/// from the camera are never picked.
	/// </summary>
	private const float RAY_CAST_DISTANCE = 100.0f;
	/// <summary>
	/// Hour argument handed to MathHelper.floor_to_time by convert_to_check_in_date.
	/// </summary>
	private const int DATE_REFRESH_HOUR = 11;

	/// <summary>
	/// Registry of singletons keyed by GameObject name with "(Clone)" removed. Entries whose object
	/// was destroyed compare equal to null under Unity's overloaded ==, and the next
	/// instantiate_singleton call purges them.
	/// </summary>
	private	static Dictionary<string,MonoBehaviour> s_instantiated_singletons = new Dictionary<string, MonoBehaviour>();

	/// <summary>
	/// Shared yield instructions that coroutines can yield repeatedly instead of allocating a new
	/// one each time.
	/// </summary>
	public static readonly YieldInstruction WAIT_FOR_END_OF_FRAME = new WaitForEndOfFrame();
	public static readonly YieldInstruction WAIT_FOR_FIXED_UPDATE = new WaitForFixedUpdate();

	#endregion

	#region Game Object Enhancements

	public static T instantiate_singleton<T>(T script) where T : MonoBehaviour
	{
		return instantiate_singleton<T>(script.gameObject);
	}

	/// <summary>
	/// Creates the single instance of T from prefab, or on a new empty GameObject when prefab is
	/// null, and records it. Returns null with an error if a live registered object has exactly
	/// type T; subclasses and base classes do not match.
	/// </summary>
	public static T instantiate_singleton<T>(GameObject prefab) where T : MonoBehaviour
	{
		// Dead keys are gathered here and removed after the loop because removing from a
		// Dictionary while enumerating it throws.
		List<string> invalid_keys = new List<string>();
		foreach (var kvp in s_instantiated_singletons)
		{
			if (kvp.Value == null)
			{
				invalid_keys.Add(kvp.Key);
				continue;
			}

			if (kvp.Value.GetType() == typeof(T))
			{
				Debug.LogError("Duplicate Instantiation Detected! " + kvp.Key);
				return null;
			}
		}

		for (int i = 0, iend = invalid_keys.Count; i < iend; ++i)
		{
			s_instantiated_singletons.Remove(invalid_keys[i]);
		}

		T instance = null;
		GameObject instance_game_object = null;
		if (prefab == null)
		{
			instance_game_object = new GameObject();
			instance = instance_game_object.AddComponent<T>();
		}
		else
		{
			instance_game_object = UnityEngine.Object.Instantiate(prefab) as GameObject;
			// If the prefab has no T, instance is null but is still registered; that null entry is
			// purged on the next call.
			instance = instance_game_object.GetComponent<T>();
		}

		if (instance_game_object != null)
		{
			// Stripping "(Clone)" gives the prefab's name. Two singletons with the same name share
			// a key, and the later one replaces the earlier entry.
			instance_game_object.name = instance_game_object.name.Replace("(Clone)", null);
			s_instantiated_singletons[instance_game_object.name] = instance;
		}

		return instance;
	}
	
	public static T[] get_sorted_component_list<T>(this MonoBehaviour script, bool include_inactive = false) where T : Component
	{
		return get_sorted_component_list<T>(script.gameObject, include_inactive);
	}

	/// <summary>
	/// Includes obj itself and all descendants, as GetComponentsInChildren does, then orders them
	/// by name with string.CompareTo. Equal names have no guaranteed order because Array.Sort is
	/// unstable.
	/// </summary>
	public static T[] get_sorted_component_list<T>(this GameObject obj, bool include_inactive = false) where T : Component
	{
		T[] list =  obj.GetComponentsInChildren<T>(include_inactive);
		Array.Sort(list, delegate(T x, T y) { return x.name.CompareTo(y.name); });
		return list;
	}
	public static T[] get_components_in_direct_children<T>(this MonoBehaviour script, bool include_inactive = false) where T : Component
	{
		return script.transform.get_components_in_direct_children<T>(include_inactive);
	}

	/// <summary>
	/// Looks one level down only and takes at most one T per child, the one GetComponent returns. A
	/// child is skipped when its own activeSelf is false unless include_inactive is set.
	/// </summary>
	public static T[] get_components_in_direct_children<T>(this Transform transform, bool include_inactive = false) where T : Component
	{
		List<T> list = new List<T>(transform.childCount);

		foreach (Transform child in transform)
		{
			if (child == transform) continue;
			if (child.gameObject.activeSelf == false && include_inactive == false) continue;

			T component = child.GetComponent<T>();
			if (component != null)
			{
				list.Add(component);
			}
		}

		return list.ToArray();
	}

	public static T[] get_sorted_components_in_direct_children<T>(this MonoBehaviour script, bool include_inactive = false) where T : Component
	{
		return script.transform.get_sorted_components_in_direct_children<T>(include_inactive);
	}

	public static T[] get_sorted_components_in_direct_children<T>(this Transform transform, bool include_inactive = false) where T : Component
	{
		T[] list = transform.get_components_in_direct_children<T>(include_inactive);
		Array.Sort(list, delegate(T x, T y) { return x.name.CompareTo(y.name); });
		return list;
	}

	public static T[] get_sorted_components_in_children<T>(this MonoBehaviour script, int depth = 0, bool include_inactive = false) where T : Component
	{
		return script.transform.get_sorted_components_in_children<T> (depth, include_inactive);
	}

	/// <summary>
	/// depth counts levels below the direct children: 0 returns components on children, 1 on
	/// grandchildren, and so on. Only objects exactly that far down contribute, not the levels in
	/// between.
	/// </summary>
	public static T[] get_sorted_components_in_children<T>(this Transform transform, int depth = 0, bool include_inactive = false) where T : Component
	{
		if (depth == 0)
		{
			return transform.get_sorted_components_in_direct_children<T>(include_inactive);
		}
		else
		{
			List<T> list = new List<T>(transform.childCount);
			foreach (Transform child in transform)
			{
				if (child == transform) continue;
				// An inactive intermediate child cuts off its whole subtree unless
				// include_inactive is set.
				if (child.gameObject.activeSelf == false && include_inactive == false) continue;

				list.AddRange(child.get_sorted_components_in_children<T> (depth-1, include_inactive));
			}

			// Each branch arrives sorted, but the merged list needs a full sort to order names
			// across branches.
			list.Sort(delegate(T x, T y) { return x.name.CompareTo(y.name); });
			return list.ToArray();
		}
	}

	public static void set_enabled<T>(this IList<T> source, bool value) where T : MonoBehaviour
	{
		for (int i = 0, iend = source.Count; i < iend; ++i)
		{
			T script = source[i];
			script.enabled = value;
		}
	}

	#endregion

	#region List Enhancements

	/// <summary>
	/// Fisher–Yates shuffle in place. Random.Range with int bounds excludes the upper bound, so
	/// count + 1 lets index reach count. For 3 items: count 2 swaps slot 2 with index 0..2, then
	/// count 1 swaps slot 1 with 0..1, then the loop stops. Lists of 0 or 1 items are untouched.
	/// </summary>
	public static void shuffle<T>(this IList<T> list)
	{
		int count = list.Count;

		while (count > 1) 
		{
			--count;
			int index = UnityEngine.Random.Range(0, count + 1);
			T t = list[index];
			list[index] = list[count];
			list[count] = t;
		}
	}

	#endregion

	#region Destruction

	/// <summary>
	/// Handles children first, then removes from obj every component except Transform, mesh and
	/// sprite renderers, MeshFilter, Animator, Animation and ParticleSystem, leaving a display-only
	/// copy.
	/// </summary>
	public static void strip_down_to_visual_only(GameObject obj)
	{
		if (obj == null) return;

		foreach (Transform child in obj.transform)
		{
			strip_down_to_visual_only(child.gameObject);
		}

		Component[] components = obj.GetComponents<Component>();
		for (int i = 0, iend = components.Length; i < iend; ++i)
		{
			Component comp = components[i];
			if (comp is Transform || comp is MeshRenderer || 
				comp is SpriteRenderer || comp is MeshFilter || 
				comp is Animator || comp is Animation || comp is ParticleSystem) { continue; }
			UnityEngine.Object.Destroy(comp);
		}

		components = obj.GetComponents<MonoBehaviour>();
		if (components.Length == 1 && obj.transform.childCount == 0)
		{
			UnityEngine.Object.Destroy(obj);
		}
	}

	/// <summary>
	/// Children are copied to a list first because destroying them while iterating the transform
	/// would change the collection being enumerated, as DestroyImmediate does in edit mode.
	/// </summary>
	public static void destroy_children(this Component parent)
	{
		if (parent == null) return;

		List<GameObject> child_list = new List<GameObject>(parent.transform.childCount);
		foreach (Transform child in parent.transform)
		{
			child_list.Add(child.gameObject);
		}

		child_list.ForEach((GameObject child) => { destroy(child); });
	}

	public static void destroy_children_with_component<T>(this Component parent) where T : Component
	{
		List<GameObject> child_list = new List<GameObject>(parent.transform.childCount);
		foreach (Transform child in parent.transform)
		{
			T component = child.GetComponent<T>();
			if (component != null)
			{
				child_list.Add(child.gameObject);
			}
		}

		child_list.ForEach((GameObject child) => { destroy(child); });
	}

	/// <summary>
	/// Object.Destroy is deferred to the end of the frame and works only in play mode; in the
	/// editor outside play mode, DestroyImmediate is required.
	/// </summary>
	public static void destroy(GameObject game_object)
	{
		if (game_object == null) return;

		if (Application.isPlaying)
		{
			UnityEngine.Object.Destroy(game_object);
		}
		else
		{
			UnityEngine.Object.DestroyImmediate(game_object);
		}
	}

	public static void destroy_component(Component component)
	{
		if (component == null) return;

		if (Application.isPlaying)
		{
			UnityEngine.Object.Destroy(component);
		}
		else
		{
			UnityEngine.Object.DestroyImmediate(component);
		}
	}

	/// <summary>
	/// Destroys the whole GameObject that carries component, not just the component itself; compare
	/// destroy_component.
	/// </summary>
	public static void destroy_object(Component component)
	{
		if (component == null) return;

		destroy(component.gameObject);
	}

	#endregion

	#region GameObject Searching

	/// <summary>
	/// Reparents child, then sets its local transform either back to the values it had under the
	/// old parent or to identity. Assigning Transform.parent keeps the world pose, which changes
	/// the local values, so they are saved before the assignment and rewritten after it.
	/// </summary>
	public static void add_child_to_parent(Transform child, Transform parent, bool preserve_local = false)
	{
		if (child.parent == parent) return;

		if (child != null && parent != null)
		{
			Vector3 local_position = Vector3.zero;
			Quaternion local_rotation = Quaternion.identity;
			Vector3 local_scale = Vector3.one;

			if (preserve_local)
			{
				local_position = child.localPosition;
				local_rotation = child.localRotation;
				local_scale = child.localScale;
			}

			child.parent = parent;

			if (preserve_local)
			{
				child.localPosition = local_position;
				child.localRotation = local_rotation;
				child.localScale = local_scale;
			}
			else
			{
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.identity;
				child.localScale = Vector3.one;
			}
		}
	}


	/// <summary>
	/// Returns the nearest active entry within max_distance (inclusive), or null if none qualifies.
	/// With use_collider it measures from the collider's bounds centre and skips entries without an
	/// enabled collider. On equal distances the earlier entry wins.
	/// </summary>
	public static T calculate_closest<T>(Vector3 origin, List<T> list, float max_distance = float.MaxValue, bool use_collider = false) where T : MonoBehaviour
	{
		float best_distance = float.PositiveInfinity;
		T closest = null;

		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] == null) continue;
			if (list[i].gameObject.activeSelf == false) continue;
			if (use_collider)
			{
				if (list[i].collider == null || list[i].collider.enabled == false) continue;
			}

			float current_distance = Vector3.Distance(use_collider ? list[i].collider.bounds.center : list[i].transform.position, origin);

			if (current_distance > max_distance) continue;
			if (current_distance < best_distance)
			{
				best_distance = current_distance;
				closest = list[i];
			}
		}

		return closest;
	}

	/// <summary>
	/// Picks the entry whose direction from origin makes the smallest angle with direction, within
	/// max_angle degrees and max_distance. Distance only filters here; it does not rank.
	/// </summary>
	public static T calculate_closest<T>(Vector3 origin, Vector3 direction, List<T> list, float max_distance = float.MaxValue, float max_angle = 180.0f, bool use_collider = false) where T : MonoBehaviour
	{
		direction.Normalize();

		// The dot product of two unit vectors is the cosine of their angle, so the cone test
		// compares cosines: max_angle 60 gives 0.5, and 180 gives -1, which every direction
		// passes.
		float minimum_angle = Mathf.Cos(max_angle * Mathf.Deg2Rad);
		T closest = null;

		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] == null) continue;
			if (list[i].gameObject.activeSelf == false) continue;
			if (use_collider)
			{
				if (list[i].collider == null || list[i].collider.enabled == false) continue;
			}

			Vector3 object_center = use_collider ? list[i].collider.bounds.center : list[i].transform.position;

			Vector3 enemy_direction = object_center - origin;
			float distance = enemy_direction.magnitude;
			enemy_direction /= distance;

			if (distance > max_distance) continue;

			float current_angle = Vector3.Dot(enemy_direction, direction);
			// The threshold rises to each accepted cosine, so later entries must point closer to
			// direction. For example, after accepting 0.707 (45°), a target at 50° (0.643) is
			// rejected. Because the test is >=, an exact tie goes to the later entry.
			if (current_angle >= minimum_angle)
			{
				minimum_angle = current_angle;
				closest = list[i];
			}
		}

		return closest;
	}

	/// <summary>
	/// Returns the GameObject of the first collider hit by a ray through screen_position, within
	/// RAY_CAST_DISTANCE and layer_mask. Uses Camera.main when no camera is given, and returns null
	/// when there is no camera or no hit.
	/// </summary>
	public static GameObject get_object_from_screen_position(Vector2 screen_position, int layer_mask, Camera camera = null)
	{
		if (camera == null)
		{
			camera = Camera.main;
		}

		if (camera != null)
		{
			Ray ray = camera.ScreenPointToRay(screen_position);

			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, RAY_CAST_DISTANCE, layer_mask))
			{
				return hit.collider.gameObject;
			}
		}

		return null;
	}

	#endregion

	#region Reflection Enhancements

	public static void reset_locals(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Builds the scene name plus a slash-separated path from the root down, e.g. "Level1/A/B" for
	/// B under A in scene Level1.
	/// </summary>
	public static string get_game_object_hierarchy(Transform transform)
	{
		if (transform == null) return string.Empty;

		string result = null;
		result = Application.loadedLevelName;
		string scene_path = string.Empty;

		scene_path += get_game_object_scene_hierarchy(transform.parent);

		result += scene_path + "/" + transform.name;
		return result;
	}

	/// <summary>
	/// Recurses to the root first, so names come out root-first, each prefixed by "/". A null
	/// transform yields an empty string, which ends the recursion.
	/// </summary>
	public static string get_game_object_scene_hierarchy(Transform transform)
	{
		if (transform == null) return string.Empty;

		string result = string.Empty;

		result += get_game_object_scene_hierarchy(transform.parent);

		result += "/" + transform.name;
		return result;
	}

	/// <summary>
	/// A path counts as a resource if it has a dot and starts either with "Assets/Resources/" or
	/// with the project folder. Cutting dataPath at its last "Assets" gives the project root with a
	/// trailing slash, e.g. "/proj/Assets" becomes "/proj/".
	/// </summary>
	public static bool is_resource(string path)
	{
		if (path.Contains(".") == false) { return false; }
		if (path.StartsWith("Assets/Resources/")) { return true; }
		string unity_data_directory = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("Assets"));
		if (path.StartsWith(unity_data_directory)) { return true; }
		return false;
	}

	#endregion

	#region Math

	/// <summary>
	/// Returns true with probability chance, because the result is true when Random.value is below
	/// chance; 0.25 succeeds about one time in four. Values at or past 0 and 1 skip the roll.
	/// </summary>
	public static bool chance_check(float chance)
	{
		if (chance <= 0) return false;
		if (chance >= 1) return true;
		return UnityEngine.Random.value - chance < 0;
	}

	#endregion

	#region Search

	/// <summary>
	/// Searches direct children only and returns the first whose name matches exactly, or null.
	/// </summary>
	public static Transform find_transform_in_children(this Transform source, string name)
	{
		foreach (Transform child in source)
		{
			if (child.name == name)
			{
				return child;
			}
		}

		return null;
	}

	#endregion

	#region MonoBehaviours

	/// <summary>
	/// StopAllCoroutines stops every coroutine running on script, including timers started through
	/// wait_to_call.
	/// </summary>
	public static void start_coroutine(this MonoBehaviour script, IEnumerator routine, bool stop_all_first)
	{
		if (stop_all_first)
		{
			script.StopAllCoroutines();
		}
		script.StartCoroutine(routine);
	}

	/// <summary>
	/// Every GameObject already has a Transform, which cannot be added a second time, so that case
	/// returns the existing one.
	/// </summary>
	public static T add_child<T>(this MonoBehaviour parent, string child_name) where T : Component
	{
		GameObject child = new GameObject(child_name);
		child.transform.parent = parent.transform;
		child.transform.reset_locals();

		if (typeof(T) == typeof(Transform))
		{
			return child.transform as T;
		}
		else
		{
			return child.AddComponent<T>();
		}
	}

	/// <summary>
	/// Instantiate places the copy at the root with the original's world pose; in_place reparents
	/// it beside the original and copies the local values. Returns the first T on the clone's root
	/// object.
	/// </summary>
	public static T clone<T>(this T comp, bool in_place = true) where T : Component
	{
		GameObject original = comp.gameObject;
		GameObject clone = UnityEngine.Object.Instantiate(original) as GameObject;

		if (clone == null) { return null; }

		if (in_place)
		{
			clone.transform.parent = comp.transform.parent;
			clone.transform.localPosition = comp.transform.localPosition;
			clone.transform.localRotation = comp.transform.localRotation;
			clone.transform.localScale = comp.transform.localScale;
		}

		return clone.GetComponent<T>();
	}
	#endregion



	/// <summary>
	/// Runs action after delay seconds of scaled time, or on the next frame, via a coroutine owned
	/// by script. Unity cannot start a coroutine on an inactive object, hence the early return, in
	/// which case the action is dropped without notice.
	/// </summary>
	public static void wait_to_call(MonoBehaviour script, Action action, float delay = 0.0f, bool end_of_frame = false)
	{
		if (script.gameObject.activeInHierarchy == false) { return; }

		script.StartCoroutine(wait_routine(action, delay, end_of_frame));
	}

	public static void wait_while_paused(MonoBehaviour script, Action action, float additional_delay = 0.0f, bool end_of_frame = false)
	{
		if (script == null) { return; }

		script.StartCoroutine(wait_while_paused_coroutine(action, additional_delay, end_of_frame));
	}

	/// <summary>
	/// The wait depends on the arguments: delay &gt; 0 waits that long, then optionally to end of
	/// frame; delay &lt;= 0 without end_of_frame waits one frame; delay &lt;= 0 with end_of_frame
	/// waits only to the end of the current frame.
	/// </summary>
	private static IEnumerator wait_routine(Action action, float delay, bool end_of_frame)
	{
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}
		else if (end_of_frame == false)
		{
			yield return null;
		}

		if (end_of_frame)
		{
			yield return new WaitForEndOfFrame();
		}

		action();
	}

	/// <summary>
	/// While paused, the delay does not count down and the loop keeps yielding. With no delay and
	/// no pause the loop never runs. StartCoroutine runs the body up to its first yield at once, so
	/// action then fires before wait_while_paused returns, unless end_of_frame is set.
	/// </summary>
	private static IEnumerator wait_while_paused_coroutine(Action action, float additional_delay, bool end_of_frame)
	{
		float remaining_delay = additional_delay;

		while (remaining_delay > 0 || Main.IsPaused)
		{
			if (Main.IsPaused == false)
			{
				// Counts down by deltaTime per rendered frame, so the real wait matches
				// additional_delay seconds of unpaused time.
				remaining_delay -= Time.deltaTime;
			}

			yield return null;
		}

		if (end_of_frame)
		{
			yield return new WaitForEndOfFrame();
		}

		action();
	}

	/// <summary>
	/// Returns whether value relates to target as search_type says; an unlisted CompareType returns
	/// false.
	/// </summary>
	public static bool compare(int value, int target, CompareType search_type)
	{
		switch (search_type)
		{
			case CompareType.Equal:
				if (value != target) { return false; }
				break;

			case CompareType.GreaterThan:
				if (value <= target) { return false; }
				break;

			case CompareType.GreaterThanOrEqual:
				if (value < target) { return false; }
				break;

			case CompareType.LessThan:
				if (value >= target) { return false; }
				break;

			case CompareType.LessThanOrEqual:
				if (value > target) { return false; }
				break;

			default:
				return false;
		}
		return true;
	}

	// if move_while_world_paused is false, then it will only move when the world is unpaused
	public static IEnumerator lerp_position_coroutine(Transform target, Vector3 start_position, Vector3 end_position, float duration, bool move_while_world_paused = false)
	{
		// t is evaluated before advancing, so the final frame sets a position short of
		// end_position; the exact end position is applied after the loop.
		if (target == null || duration <= 0) { yield break; }

		float time = 0.0f;
		float t = 0.0f;
		while (t < 1.0f)
		{
			// Paused frames, when skipped, neither move the target nor advance time, so motion
			// resumes where it stopped. Each running frame adds deltaTime: duration 0.5 at 60 fps
			// takes about 30 frames. Positions are local, in the parent's space.
			if (move_while_world_paused || Main.IsPaused == false)
			{
				// Stops early, without setting end_position, if target is destroyed or deactivated
				// mid-move.
				if (target == null || target.gameObject.activeInHierarchy == false) { yield break; }
				target.localPosition = Vector3.Lerp(start_position, end_position, t);
				time += Time.deltaTime;
				t = time / duration;
			}
			yield return null;
		}

		if (target == null || target.gameObject.activeInHierarchy == false) { yield break; }
		target.localPosition = end_position;
	}


	public static Vector2 screen_position(Transform transform)
	{
		return screen_position(transform, Vector3.zero);
	}

	/// <summary>
	/// Picks the camera for the object's layer: UIManager.Camera3D for the map layer,
	/// UIManager.Camera2D for the UI layer, otherwise Main.Camera. It projects to screen pixels,
	/// then maps those pixels back into Camera2D's world space to line up with UI under that
	/// camera. The Vector2 conversion drops z.
	/// </summary>
	public static Vector2 screen_position(Transform transform, Vector3 offset)
	{
		Vector3 world_space_position = transform.position + offset;
		Camera camera = Main.Camera;
		if (transform.gameObject.layer == LayerDefinitions.Map)
		{
			camera = UIManager.Camera3D;
		}
		else if (transform.gameObject.layer == LayerDefinitions.UI)
		{
			camera = UIManager.Camera2D;
		}

		Vector3 map_space_position = camera.WorldToScreenPoint(world_space_position);
		return UIManager.Camera2D.ScreenToWorldPoint(map_space_position);
	}


	/// <summary>
	/// Sums ChangeAmount over entries of resource_type; an empty list or no match gives 0.
	/// </summary>
	public static double total_change_amount(this IList<PlayerResourceChangeData> data, PlayerResourceType resource_type)
	{
		double amount = 0.0d;
		for (int i = 0, iend = data.Count; i < iend; ++i)
		{
			if (data[i].PlayerResourceType != resource_type) { continue; }
			amount += data[i].ChangeAmount;
		}
		return amount;
	}

	/// <summary>
	/// Merges entries of the same type into the first one of that type, keeping first-appearance
	/// order, then drops all nulls, including any present beforehand. For example, [Gold 5, Gems 2,
	/// Gold 3] becomes [Gold 8, Gems 2]. Merged slots get new objects, so the original first entry
	/// keeps its old amount.
	/// </summary>
	public static void consolidate(this List<PlayerResourceChangeData> data)
	{
		for (int i = 0; i < data.Count; ++i)
		{
			if (data[i] == null) { continue; }
			for (int j = i + 1; j < data.Count; ++j)
			{
				if (data[j] == null) { continue; }
				if (data[j].PlayerResourceType == data[i].PlayerResourceType)
				{
					data[i] = new PlayerResourceChangeData(data[i].PlayerResourceType, data[i].ChangeAmount + data[j].ChangeAmount);
					data[j] = null;
				}
			}
		}
		data.RemoveAll((PlayerResourceChangeData x) => { return x == null; });
	}

	/// <summary>
	/// default(DateTime) passes through unchanged as the unset value. Any other date goes to
	/// MathHelper.floor_to_time with DATE_REFRESH_HOUR and zero minutes and seconds.
	/// </summary>
	public static DateTime convert_to_check_in_date(DateTime date)
	{
		return date == default(DateTime) ? date : MathHelper.floor_to_time(date, DATE_REFRESH_HOUR, 0, 0);
	}
}
