/*
 * Keeps every saved value as a string in one string-to-string dictionary, written to and read from
 * a JSON file under Application.persistentDataPath. The dictionary is loaded lazily on first
 * access, or replaced when CloudSaveHandler.on_load_data_event fires. Typed getters parse with the
 * invariant culture and fall back to a default, and typed setters format with it. IsDataModified
 * is set by any real change and cleared by a save or a file load. Every load and clear_all raises
 * on_load_game_state_finished_event so listeners can reread their values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class SaveSystem
{
	#region Variables and Properties

	private const string SAVE_NAME = "TycoonSave";
	private const string SAVE_EXTENSION = ".sav";

	private static Dictionary<string, string> s_data = null;

	public static bool IsDataModified { get; private set; }

	/// <summary>
	/// First access reads the file; s_data is set before the finished event is raised, so handlers
	/// that read Data during that event do not trigger a second load.
	/// </summary>
	private static Dictionary<string, string> Data
	{
		get
		{
			if (s_data == null)
			{
				load_game_state(SAVE_NAME);
			}

			return s_data;
		}
	}

	#endregion

	#region Events

	public static event Action on_load_game_state_finished_event = null;

	#endregion

	/// <summary>
	/// Wires load_game_state to the cloud handler's load event; the overload is picked by that
	/// event's delegate type.
	/// </summary>
	static SaveSystem()
	{
		CloudSaveHandler.on_load_data_event += load_game_state;
	}

	#region Keys

	public static bool has_key(string key, SaveKeyType key_type = SaveKeyType.Other)
	{
		return (key != null && Data.ContainsKey(key));
	}

	public static void delete_key(string key, SaveKeyType key_type = SaveKeyType.Other)
	{
		if (key != null && Data.Remove(key))
		{
			IsDataModified = true;
		}
	}

	/// <summary>
	/// Matches by substring, so "Quest" deletes any key containing it. Keys are copied first so
	/// entries can be removed while looping.
	/// </summary>
	public static void delete_matching_keys(string match)
	{
		List<string> keys = new List<string>(Data.Keys);
		for (int i = 0, iend = keys.Count; i < iend; ++i)
		{
			if (keys[i].Contains(match))
			{
				Data.Remove(keys[i]);
				IsDataModified = true;
			}
		}
	}

	/// <summary>
	/// The cleared state is the game's state from now on, as a loaded one is.
	/// </summary>
	public static void clear_all()
	{
		Data.Clear();
		IsDataModified = true;

		// Raising the load-finished event here lets listeners reset themselves to the empty state.
		if (on_load_game_state_finished_event != null)
		{
			on_load_game_state_finished_event();
		}
	}

	/// <summary>
	/// Merges an old key's value into a new key, then deletes the old key; nothing happens if the
	/// old key is absent. Example: old "5" and new "3" with Addative gives 8, and Max with no new
	/// key gives 5. With And, a missing new key counts as true, so old "True" gives True. Or reads
	/// a missing new key as false. An unlisted patch type writes nothing but still deletes the old
	/// key.
	/// </summary>
	public static void patch_string(string old_key, string new_key, SavePatchType patch_type)
	{
		string old_value;
		if (!Data.TryGetValue(old_key, out old_value))
		{
			return;
		}

		switch (patch_type)
		{
			case SavePatchType.CopyOld:
				set_string(new_key, old_value);
				break;

			case SavePatchType.Addative:
				set_double(new_key, to_double(old_value) + get_double(new_key));
				break;

			case SavePatchType.Max:
				set_double(new_key, has_key(new_key) ? Math.Max(to_double(old_value), get_double(new_key)) : to_double(old_value));
				break;

			case SavePatchType.Min:
				set_double(new_key, has_key(new_key) ? Math.Min(to_double(old_value), get_double(new_key)) : to_double(old_value));
				break;

			case SavePatchType.And:
				set_bool(new_key, old_value == bool.TrueString && (!has_key(new_key) || get_bool(new_key)));
				break;

			case SavePatchType.Or:
				set_bool(new_key, old_value == bool.TrueString || get_bool(new_key));
				break;
		}

		delete_key(old_key);
	}

	#endregion

	#region Getters

	public static bool get_bool(string key, bool default_value = false)
	{
		string value;
		return Data.TryGetValue(key, out value) ? (value == bool.TrueString) : default_value;
	}

	/// <summary>
	/// Dates are stored as DateTime.ToBinary, which keeps the DateTimeKind along with the ticks.
	/// </summary>
	public static DateTime get_date(string key, DateTime default_value = default(DateTime))
	{
		string value;
		long binary;
		if (Data.TryGetValue(key, out value) && long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out binary))
		{
			return DateTime.FromBinary(binary);
		}

		return default_value;
	}

	public static double get_double(string key, double default_value = 0.0)
	{
		string value;
		double result;
		if (Data.TryGetValue(key, out value) && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}

		return default_value;
	}

	/// <summary>
	/// Enums are stored as their int value; any parsed int is converted, even one with no named
	/// member.
	/// </summary>
	public static T get_enum<T>(string key, T default_value) where T : struct, IConvertible
	{
		string value;
		int result;
		if (Data.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return (T)Enum.ToObject(typeof(T), result);
		}

		return default_value;
	}

	public static float get_float(string key, float default_value = 0.0f)
	{
		string value;
		float result;
		if (Data.TryGetValue(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}

		return default_value;
	}

	public static int get_int(string key, int default_value = 0)
	{
		string value;
		int result;
		if (Data.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}

		return default_value;
	}

	public static string get_string(string key, string default_value = "")
	{
		string value;
		return Data.TryGetValue(key, out value) ? value : default_value;
	}

	#endregion

	#region Setters

	public static void set_bool(string key, bool value)
	{
		set(key, value ? bool.TrueString : bool.FalseString);
	}

	public static void set_date(string key, DateTime value)
	{
		set(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// The "R" round-trip format with the invariant culture lets get_double parse back the same
	/// double on any locale.
	/// </summary>
	public static void set_double(string key, double value)
	{
		set(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static void set_enum<T>(string key, T value) where T : struct, IConvertible
	{
		set(key, Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
	}

	public static void set_float(string key, float value)
	{
		set(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static void set_int(string key, int value)
	{
		set(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void set_string(string key, string value)
	{
		set(key, value ?? string.Empty);
	}

	public static int increment_int(string key)
	{
		int value = get_int(key) + 1;
		set_int(key, value);
		return value;
	}

	#endregion

	#region Game State

	/// <summary>
	/// Reading Data here loads the file first if nothing is loaded yet. Returns the written bytes
	/// to the caller and marks the state as saved.
	/// </summary>
	public static byte[] save_game_state(string name)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Data));
		File.WriteAllBytes(get_path(name), bytes);
		IsDataModified = false;
		return bytes;
	}

	private static void load_game_state(string name)
	{
		// Starting from an empty dictionary means a missing file, or one holding JSON null, yields
		// an empty state rather than a null one.
		s_data = new Dictionary<string, string>();

		string path = get_path(name);
		if (File.Exists(path))
		{
			Dictionary<string, string> data = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllBytes(path));
			if (data != null)
			{
				s_data = data;
			}
		}

		// The in-memory data now matches the file, so it counts as unmodified.
		IsDataModified = false;

		if (on_load_game_state_finished_event != null)
		{
			on_load_game_state_finished_event();
		}
	}

	/// <summary>
	/// A state loaded from the cloud replaces the local one; it is modified until written.
	/// </summary>
	private static void load_game_state(byte[] bytes)
	{
		Dictionary<string, string> data = JsonSerializer.Deserialize<Dictionary<string, string>>(bytes);
		s_data = data != null ? data : new Dictionary<string, string>();
		IsDataModified = true;

		if (on_load_game_state_finished_event != null)
		{
			on_load_game_state_finished_event();
		}
	}

	#endregion

	#region Internals

	/// <summary>
	/// Writing an equal value is skipped, so IsDataModified only turns true on a real change.
	/// </summary>
	private static void set(string key, string value)
	{
		string previous;
		if (Data.TryGetValue(key, out previous) && previous == value)
		{
			return;
		}

		Data[key] = value;
		IsDataModified = true;
	}

	/// <summary>
	/// Unparsable text counts as 0 in patch arithmetic.
	/// </summary>
	private static double to_double(string value)
	{
		double result;
		return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0.0;
	}

	private static string get_path(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + SAVE_EXTENSION);
	}

	#endregion
}
