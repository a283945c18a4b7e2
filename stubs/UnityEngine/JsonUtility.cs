// Stand-in for Unity's JsonUtility: reads and writes the fields Unity serializes; enums are written by name
// and read by name or number; fields of UnityEngine.Object types are skipped.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		#region Reading

		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) { return null; }
			if (typeof(Object).IsAssignableFrom(type)) { throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'"); }
			object target = Serialization.create_instance(type);
			using (JsonDocument document = parse(json))
			{
				read_fields(document.RootElement, target);
			}
			return target;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json)) { return; }
			if (objectToOverwrite == null) { throw new ArgumentNullException("objectToOverwrite"); }
			using (JsonDocument document = parse(json))
			{
				read_fields(document.RootElement, objectToOverwrite);
			}
		}

		private static JsonDocument parse(string json)
		{
			try
			{
				return JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}

		private static void read_fields(JsonElement element, object target)
		{
			if (element.ValueKind != JsonValueKind.Object) { throw new ArgumentException("JSON must represent an object type."); }
			foreach (FieldInfo field in Serialization.unity_fields(target.GetType()))
			{
				if (is_object_type(field.FieldType)) { continue; }
				JsonElement value;
				if (!element.TryGetProperty(field.Name, out value)) { continue; }
				field.SetValue(target, read_value(value, field.FieldType, field.GetValue(target)));
			}
		}

		private static object read_value(JsonElement element, Type type, object existing)
		{
			if (element.ValueKind == JsonValueKind.Null) { return type.IsValueType ? Activator.CreateInstance(type) : null; }
			if (type == typeof(string))
			{
				return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
			}
			if (type == typeof(bool))
			{
				if (element.ValueKind == JsonValueKind.True || element.ValueKind == JsonValueKind.False) { return element.GetBoolean(); }
				return element.ValueKind == JsonValueKind.Number ? element.GetDouble() != 0.0 : bool.Parse(element.GetString());
			}
			if (type.IsEnum)
			{
				if (element.ValueKind == JsonValueKind.Number) { return Enum.ToObject(type, element.GetInt64()); }
				return Enum.Parse(type, element.GetString(), false);
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				string text = element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
				if (type == typeof(char)) { return text.Length > 0 ? text[0] : '\0'; }
				if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
				{
					return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
				}
				long whole;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole)) { return Convert.ChangeType(whole, type, CultureInfo.InvariantCulture); }
				if (type == typeof(ulong)) { return ulong.Parse(text, CultureInfo.InvariantCulture); }
				return Convert.ChangeType(Math.Round(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture)), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray || Serialization.is_list(type))
			{
				if (element.ValueKind != JsonValueKind.Array) { return existing; }
				Type item_type = Serialization.element_type(type);
				IList items = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(item_type));
				foreach (JsonElement item in element.EnumerateArray()) { items.Add(read_value(item, item_type, null)); }
				if (!type.IsArray) { return items; }
				Array array = Array.CreateInstance(item_type, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			if (element.ValueKind != JsonValueKind.Object || typeof(Object).IsAssignableFrom(type)) { return existing; }

			object target = existing ?? Serialization.create_instance(type);
			read_fields(element, target);
			return target;
		}

		private static bool is_object_type(Type type)
		{
			if (type.IsArray || Serialization.is_list(type)) { type = Serialization.element_type(type); }
			return typeof(Object).IsAssignableFrom(type);
		}

		#endregion

		#region Writing

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) { return string.Empty; }
			StringBuilder builder = new StringBuilder();
			write_object(builder, obj, prettyPrint, 0);
			return builder.ToString();
		}

		private static void write_object(StringBuilder builder, object obj, bool pretty, int depth)
		{
			builder.Append('{');
			bool first = true;
			if (depth <= 10)
			{
				foreach (FieldInfo field in Serialization.unity_fields(obj.GetType()))
				{
					// Unity's JsonUtility writes such a field as an object holding an instanceID,
					// while this stub leaves the field out entirely.
					if (is_object_type(field.FieldType)) { continue; }
					if (!first) { builder.Append(','); }
					first = false;
					new_line(builder, pretty, depth + 1);
					write_string(builder, field.Name);
					builder.Append(pretty ? ": " : ":");
					write_value(builder, field.GetValue(obj), field.FieldType, pretty, depth + 1);
				}
			}
			if (!first) { new_line(builder, pretty, depth); }
			builder.Append('}');
		}

		private static void write_value(StringBuilder builder, object value, Type type, bool pretty, int depth)
		{
			if (type == typeof(string)) { write_string(builder, (string)value ?? string.Empty); return; }
			if (type == typeof(bool)) { builder.Append((bool)value ? "true" : "false"); return; }
			// Unity's JsonUtility writes an enum as its integer value; this stub writes the name
			// as a JSON string and falls back to the bare number only when ToString yields no
			// name.
			if (type.IsEnum)
			{
				string name = value.ToString();
				if (name.Length > 0 && (char.IsDigit(name[0]) || name[0] == '-')) { builder.Append(name); }
				else { write_string(builder, name); }
				return;
			}
			if (type == typeof(float)) { builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (type == typeof(double)) { builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture)); return; }
			if (type == typeof(char)) { write_string(builder, value.ToString()); return; }
			if (type.IsPrimitive || type == typeof(decimal)) { builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return; }
			if (type.IsArray || Serialization.is_list(type))
			{
				Type item_type = Serialization.element_type(type);
				IList items = (IList)value;
				builder.Append('[');
				for (int i = 0; items != null && i < items.Count; ++i)
				{
					if (i > 0) { builder.Append(','); }
					new_line(builder, pretty, depth + 1);
					write_value(builder, items[i], item_type, pretty, depth + 1);
				}
				if (items != null && items.Count > 0) { new_line(builder, pretty, depth); }
				builder.Append(']');
				return;
			}
			write_object(builder, value ?? Serialization.create_instance(type), pretty, depth);
		}

		private static void write_string(StringBuilder builder, string text)
		{
			builder.Append('"');
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					default:
						if (c < ' ') { builder.Append("\\u").Append(((int)c).ToString("x4")); }
						else { builder.Append(c); }
						break;
				}
			}
			builder.Append('"');
		}

		private static void new_line(StringBuilder builder, bool pretty, int depth)
		{
			if (!pretty) { return; }
			builder.Append('\n').Append(' ', depth * 4);
		}

		#endregion
	}
}
