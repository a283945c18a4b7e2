// Stand-in for Unity's UnityEngine.Object: identity, Unity's null semantics, Destroy and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		#region Variables and Properties

		private static int s_next_instance_id = 0;

		private int m_instance_id = ++s_next_instance_id;
		private string m_name = string.Empty;
		internal bool m_destroyed = false;

		public string name
		{
			get { return read_name(); }
			set { write_name(value); }
		}

		internal virtual string read_name() { return m_name; }
		internal virtual void write_name(string value) { m_name = value ?? string.Empty; }

		internal virtual bool is_alive() { return !m_destroyed; }

		#endregion

		#region Identity

		public int GetInstanceID()
		{
			return m_instance_id;
		}

		public override int GetHashCode()
		{
			return m_instance_id;
		}

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			if (obj == null && other != null) { return false; }
			return this == obj;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = (object)a == null || !a.is_alive();
			bool b_null = (object)b == null || !b.is_alive();
			if (a_null || b_null) { return a_null && b_null; }
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null;
		}

		#endregion

		#region Destruction

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0.0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj == null) { return; }
			Engine.destroy_later(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, whereas Unity refuses to destroy assets
		/// and logs an error unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (obj == null) { return; }
			Engine.destroy_now(obj, true);
		}

		/// <summary>
		/// The body is empty in this stub, so nothing is kept across scene loads, unlike Unity,
		/// which keeps the target alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		#endregion

		#region Instantiation

		public static Object Instantiate(Object original)
		{
			return Engine.instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Engine.instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Engine.instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.instantiate(original, null, true, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Engine.instantiate(original, parent, true, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		internal Object clone_plain()
		{
			Object clone = (Object)MemberwiseClone();
			clone.m_instance_id = ++s_next_instance_id;
			clone.m_destroyed = false;
			return clone;
		}

		#endregion

		#region Searching

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T), false);
		}

		public static T FindObjectOfType<T>(bool includeInactive) where T : Object
		{
			return (T)FindObjectOfType(typeof(T), includeInactive);
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectOfType(type, false);
		}

		public static Object FindObjectOfType(Type type, bool includeInactive)
		{
			List<Object> found = Engine.find_objects(type, includeInactive, true);
			return found.Count > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>(false);
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
		{
			List<Object> found = Engine.find_objects(typeof(T), includeInactive, false);
			T[] result = new T[found.Count];
			for (int i = 0; i < result.Length; ++i) { result[i] = (T)found[i]; }
			return result;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.find_objects(type, false, false).ToArray();
		}

		#endregion
	}
}
