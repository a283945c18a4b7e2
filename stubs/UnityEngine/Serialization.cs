// Stand-in for Unity's serializer rules: which fields a script serializes, the deep copy Instantiate
// makes of them, and the non-null values a loaded prefab gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serialization
	{
		#region Variables

		private const int MAX_DEPTH = 10;

		private static readonly Dictionary<Type, FieldInfo[]> s_unity_fields = new Dictionary<Type, FieldInfo[]>();
		private static readonly Dictionary<Type, FieldInfo[]> s_copy_fields = new Dictionary<Type, FieldInfo[]>();

		#endregion

		#region Field Selection

		internal static bool is_stub_type(Type type)
		{
			return type.Assembly == typeof(Engine).Assembly;
		}

		private static bool is_system_type(Type type)
		{
			return type.Assembly == typeof(object).Assembly || (type.Namespace != null && type.Namespace.StartsWith("System"));
		}

		private static bool is_engine_base(Type type)
		{
			return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(object);
		}

		internal static bool is_list(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		internal static Type element_type(Type type)
		{
			return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
		}

		internal static bool is_serializable_type(Type type)
		{
			if (type.IsArray) { return type.GetArrayRank() == 1 && is_serializable_element(type.GetElementType()); }
			if (is_list(type)) { return is_serializable_element(type.GetGenericArguments()[0]); }
			return is_serializable_element(type);
		}

		private static bool is_serializable_element(Type type)
		{
			// Counts decimal as serializable. Unity's serializer does not store decimal fields, so
			// such a field is kept and copied here but not in Unity.
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) { return true; }
			if (typeof(Object).IsAssignableFrom(type)) { return true; }
			if (type.IsArray || is_list(type) || type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition) { return false; }
			if (typeof(Delegate).IsAssignableFrom(type) || is_system_type(type)) { return false; }
			return type.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>
		/// The fields Unity serializes: public or [SerializeField], not static, readonly or
		/// [NonSerialized], of a serializable type; base classes first.
		/// </summary>
		internal static FieldInfo[] unity_fields(Type type)
		{
			FieldInfo[] fields;
			if (s_unity_fields.TryGetValue(type, out fields)) { return fields; }

			List<FieldInfo> list = new List<FieldInfo>();
			foreach (Type t in hierarchy(type))
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) { continue; }
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) { continue; }
					if (!is_serializable_type(f.FieldType)) { continue; }
					list.Add(f);
				}
			}
			fields = list.ToArray();
			s_unity_fields[type] = fields;
			return fields;
		}

		/// <summary>
		/// The fields Instantiate copies: Unity's rules for the game's scripts; every field but
		/// delegates and other system collections for the stand-ins' own components.
		/// </summary>
		internal static FieldInfo[] copy_fields(Type type)
		{
			FieldInfo[] fields;
			if (s_copy_fields.TryGetValue(type, out fields)) { return fields; }

			List<FieldInfo> list = new List<FieldInfo>();
			foreach (Type t in hierarchy(type))
			{
				bool stub = is_stub_type(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (stub)
					{
						Type ft = f.FieldType;
						if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(ft)) { continue; }
						if (is_system_type(ft) && !ft.IsPrimitive && !ft.IsEnum && ft != typeof(string) && !ft.IsArray && !is_list(ft) && !ft.IsValueType) { continue; }
						list.Add(f);
					}
					else
					{
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) { continue; }
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) { continue; }
						if (!is_serializable_type(f.FieldType)) { continue; }
						list.Add(f);
					}
				}
			}
			fields = list.ToArray();
			s_copy_fields[type] = fields;
			return fields;
		}

		private static List<Type> hierarchy(Type type)
		{
			List<Type> types = new List<Type>();
			for (Type t = type; t != null && !is_engine_base(t); t = t.BaseType)
			{
				types.Insert(0, t);
			}
			return types;
		}

		#endregion

		#region Copying

		internal static object create_instance(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		internal static void copy_fields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in copy_fields(source.GetType()))
			{
				f.SetValue(target, copy_value(f.GetValue(source), map, depth));
			}
		}

		internal static object copy_value(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) { return null; }

			if (value is Object obj)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : value;
			}

			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) { return value; }

			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; ++i) { copy.SetValue(copy_value(array.GetValue(i), map, depth + 1), i); }
				return copy;
			}

			if (is_list(type))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				for (int i = 0; i < list.Count; ++i) { copy.Add(copy_value(list[i], map, depth + 1)); }
				return copy;
			}

			if (type.IsValueType || depth > MAX_DEPTH || !type.IsDefined(typeof(SerializableAttribute), false) || is_system_type(type)) { return value; }

			object clone = create_instance(type);
			copy_fields(value, clone, map, depth + 1);
			return clone;
		}

		#endregion

		#region Prefab Values

		/// <summary>
		/// Gives null serialized strings, arrays, lists and serializable classes the empty values a
		/// loaded prefab has.
		/// </summary>
		internal static void fill_defaults(object target, int depth)
		{
			if (depth > MAX_DEPTH) { return; }
			foreach (FieldInfo f in unity_fields(target.GetType()))
			{
				object value = f.GetValue(target);
				Type type = f.FieldType;
				if (value != null)
				{
					if (!type.IsValueType && !type.IsArray && !is_list(type) && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)) { fill_defaults(value, depth + 1); }
					continue;
				}
				if (type == typeof(string)) { f.SetValue(target, string.Empty); }
				else if (type.IsArray) { f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0)); }
				else if (is_list(type)) { f.SetValue(target, Activator.CreateInstance(type)); }
				else if (!typeof(Object).IsAssignableFrom(type) && !type.IsValueType)
				{
					object instance = create_instance(type);
					fill_defaults(instance, depth + 1);
					f.SetValue(target, instance);
				}
			}
		}

		#endregion
	}
}
