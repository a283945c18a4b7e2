// Stand-in for Unity's GameObject: components, activation, messages and searching by name or tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public sealed class GameObject : Object
	{
		#region Variables and Properties

		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active_self = true;
		internal bool m_is_asset = false;
		private Transform m_transform;

		/// <summary>
		/// Any string is stored as the tag here, since the stub keeps no list of defined tags;
		/// Unity throws a UnityException when the tag is not defined in the Tag Manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored as the layer here; Unity rejects a value outside 0 to 31 and logs an
		/// error instead.
		/// </summary>
		public int layer { get; set; } = 0;

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active_self; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_active_self) { return false; }
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		internal bool is_live_active { get { return !m_is_asset && activeInHierarchy; } }

		#endregion

		#region Construction

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			for (int i = 0; i < components.Length; ++i)
			{
				AddComponent(components[i]);
			}
		}

		internal GameObject(string name, bool is_asset)
		{
			this.name = name;
			m_is_asset = is_asset;
			m_transform = new Transform();
			m_transform.m_game_object = this;
			m_components.Add(m_transform);
			Engine.register(this);
		}

		#endregion

		#region Activation

		public void SetActive(bool value)
		{
			// A destroyed object ignores the call and returns here; in Unity, using a destroyed
			// GameObject throws a MissingReferenceException.
			if (m_destroyed || m_active_self == value) { return; }
			m_active_self = value;
			Engine.refresh_active(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		#endregion

		#region Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (m_destroyed) { return null; }
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add '" + componentType + "' to " + name);
				return null;
			}

			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null) { AddComponent(required); }
				}
			}

			Component component = Engine.create_component(componentType);
			if ((object)component == null) { return null; }
			attach(component);
			Engine.on_component_added(component);
			return component;
		}

		internal void attach(Component component)
		{
			component.m_game_object = this;
			m_components.Add(component);
			if (component is MonoBehaviour behaviour && !m_is_asset)
			{
				Engine.register(behaviour);
			}
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < m_components.Count; ++i)
			{
				if (m_components[i] is T found && !m_components[i].m_destroyed) { return found; }
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < m_components.Count; ++i)
			{
				if (type.IsInstanceOfType(m_components[i]) && !m_components[i].m_destroyed) { return m_components[i]; }
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			for (int i = 0; i < m_components.Count; ++i)
			{
				if (m_components[i].GetType().Name == type && !m_components[i].m_destroyed) { return m_components[i]; }
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			collect(list, false, true, false);
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			collect(list, type, false, true, false);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] list = GetComponentsInChildren<T>(includeInactive);
			return list.Length > 0 ? list[0] : default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] list = GetComponentsInChildren(type, includeInactive);
			return list.Length > 0 ? list[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			collect(list, includeInactive, true, true);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			collect(result, includeInactive, true, true);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			collect(list, type, includeInactive, true, true);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) { continue; }
				T found = t.gameObject.GetComponent<T>();
				if (found != null) { return found; }
			}
			return default(T);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) { continue; }
				Component found = t.gameObject.GetComponent(type);
				if (found != null) { return found; }
			}
			return null;
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) { continue; }
				t.gameObject.collect(list, true, true, false);
			}
			return list.ToArray();
		}

		private void collect<T>(List<T> list, bool include_inactive, bool is_root, bool recurse)
		{
			if (!is_root || recurse)
			{
				if (!include_inactive && !activeInHierarchy) { return; }
			}
			for (int i = 0; i < m_components.Count; ++i)
			{
				if (m_components[i] is T found && !m_components[i].m_destroyed) { list.Add(found); }
			}
			if (!recurse) { return; }
			for (int i = 0; i < m_transform.m_children.Count; ++i)
			{
				m_transform.m_children[i].gameObject.collect(list, include_inactive, false, true);
			}
		}

		private void collect(List<Component> list, Type type, bool include_inactive, bool is_root, bool recurse)
		{
			if (!is_root || recurse)
			{
				if (!include_inactive && !activeInHierarchy) { return; }
			}
			for (int i = 0; i < m_components.Count; ++i)
			{
				if (type.IsInstanceOfType(m_components[i]) && !m_components[i].m_destroyed) { list.Add(m_components[i]); }
			}
			if (!recurse) { return; }
			for (int i = 0; i < m_transform.m_children.Count; ++i)
			{
				m_transform.m_children[i].gameObject.collect(list, type, include_inactive, false, true);
			}
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Engine.send_message(this, methodName, value);
			report_no_receiver(received, methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				received |= Engine.send_message(t.gameObject, methodName, value);
			}
			report_no_receiver(received, methodName, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = broadcast(methodName, parameter);
			report_no_receiver(received, methodName, options);
		}

		private bool broadcast(string method_name, object value)
		{
			if (!activeInHierarchy) { return false; }
			bool received = Engine.send_message(this, method_name, value);
			Transform[] children = m_transform.m_children.ToArray();
			for (int i = 0; i < children.Length; ++i)
			{
				received |= children[i].gameObject.broadcast(method_name, value);
			}
			return received;
		}

		private void report_no_receiver(bool received, string method_name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
			{
				Debug.LogError("SendMessage " + method_name + " has no receiver!");
			}
		}

		#endregion

		#region Searching

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) { return null; }
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject root in Engine.roots())
				{
					if (root.name != parts[0] || !root.activeInHierarchy) { continue; }
					Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (found != null && found.gameObject.activeInHierarchy) { return found.gameObject; }
				}
				return null;
			}
			return Engine.find_breadth_first(x => x.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			// The tag is searched for without any check that it is defined; Unity throws a
			// UnityException for a tag that is not defined.
			return Engine.find_breadth_first(x => x.tag == tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object carries gives an empty array here, with no check that the tag
			// is defined; Unity throws a UnityException for an undefined tag.
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.all_objects(false))
			{
				if (go.tag == tag) { list.Add(go); }
			}
			return list.ToArray();
		}

		#endregion
	}
}
