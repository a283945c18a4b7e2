// Stand-in for Unity's PlayerPrefs: typed key/value settings kept in a JSON file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		#region Variables

		private const string FILE_NAME = "PlayerPrefs.json";
		private const string TYPE_INT = "i";
		private const string TYPE_FLOAT = "f";
		private const string TYPE_STRING = "s";

		private static Dictionary<string, string[]> s_values = null;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

		private static Dictionary<string, string[]> Values
		{
			get
			{
				if (s_values == null) { load(); }
				return s_values;
			}
		}

		#endregion

		#region Access

		public static void SetInt(string key, int value) { Values[key] = new string[] { TYPE_INT, value.ToString(CultureInfo.InvariantCulture) }; }
		public static void SetFloat(string key, float value) { Values[key] = new string[] { TYPE_FLOAT, value.ToString("R", CultureInfo.InvariantCulture) }; }
		public static void SetString(string key, string value) { Values[key] = new string[] { TYPE_STRING, value ?? string.Empty }; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string text = get(key, TYPE_INT);
			return text != null ? int.Parse(text, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0.0f)
		{
			string text = get(key, TYPE_FLOAT);
			return text != null ? float.Parse(text, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return get(key, TYPE_STRING) ?? defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		private static string get(string key, string type)
		{
			string[] entry;
			return Values.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
		}

		#endregion

		#region Storage

		/// <summary>
		/// Writes only when called. Unity's PlayerPrefs also writes to disk on its own when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			if (s_values == null) { return; }
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_values, new JsonSerializerOptions { WriteIndented = true }));
		}

		private static void load()
		{
			s_values = new Dictionary<string, string[]>();
			if (!File.Exists(FilePath)) { return; }
			try
			{
				s_values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) ?? s_values;
			}
			catch (JsonException e)
			{
				Debug.LogError("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
			}
		}

		internal static void reload()
		{
			s_values = null;
		}

		#endregion
	}
}
