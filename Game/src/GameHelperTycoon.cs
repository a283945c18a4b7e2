using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Valteren.Util;
using UnityEngine;
using VELVOTEC_RUNNER;

#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Includes util functions	designed specifically for this project.
/// </summary>
public static partial class GameHelperTycoon
{
    public static bool approximately(this float a, float b, float tolerance)
    {
        double delta = (a > b) ? Math.Abs(a - b) : Math.Abs(b - a);
        return delta <= Math.Abs(tolerance);
    }

    public static bool approximately(this float a, double b, double tolerance)
    {
        double delta = (a > b) ? Math.Abs(a - b) : Math.Abs(b - a);
        return delta <= Math.Abs(tolerance);
    }

    public static bool approximately(this double a, double b, double tolerance)
    {
        double delta = (a > b) ? Math.Abs(a - b) : Math.Abs(b - a);
        return delta <= Math.Abs(tolerance);
    }

    public static bool approximately(this double? a, double? b, double tolerance)
    {
        if (a == null || b == null)
        {
            return false;
        }

        if (!a.HasValue || !b.HasValue)
        {
            return false;
        }

        return approximately(a.Value, b.Value, tolerance);
    }

    public static bool is_list_unique<T>(this IList<T> source) where T : ISortable
    {
        if (source == null)
        {
            return true;
        }

        int count = source.Count;
        for (int i = 0; i < count; i++)
        {
            T a = source[i];
            for (int j = 0; j < count; j++)
            {
                if (i == j)
                {
                    continue;
                }

                T b = source[j];
                if (a == null && b == null)
                {
                    return false;
                }

                if (a == null || b == null)
                {
                    continue;
                }

                if (a.UniqueID == b.UniqueID)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public static int get_exponent(this double num)
    {
        if (num == 0) return 0;
        double exponent = Math.Floor(Math.Log10(Math.Abs(num)));
        return (int)exponent;
    }

    public static int to_int(this double num)
    {
        if (num == 0) return 0;
        if (num >= int.MaxValue) return int.MaxValue;
        if (num <= int.MinValue) return int.MinValue;
        return (int)Math.Floor(num);
    }

    public static T[] get_sorted_components_in_direct_children<T>(this GameObject obj, bool include_inactive = false) where T : Component
    {
        return GameHelper.get_sorted_components_in_direct_children<T>(obj.transform, include_inactive);
    }

    public static bool is_any_active(this IList<GameObject> source, bool is_active_in_hierarchy = false)
    {
        if (source == null)
        {
            return false;
        }

        int count = source.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = source[i];
            if (obj == null)
            {
                continue;
            }

            if (is_active_in_hierarchy)
            {
                if (obj.activeInHierarchy)
                {
                    return true;
                }
            }
            else
            {
                if (obj.activeSelf)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static void wait_while_paused(this MonoBehaviour script, Action action, float additional_delay = 0.0f, bool end_of_frame = false)
    {
        if (script == null)
        {
            return;
        }

        script.StartCoroutine(wait_while_paused_coroutine(action, additional_delay, end_of_frame));
    }

    private static IEnumerator wait_while_paused_coroutine(Action action, float additional_delay, bool end_of_frame)
    {
        float remaining_delay = additional_delay;
        while (remaining_delay > 0.0f || Main.IsPaused)
        {
            if (!Main.IsPaused)
            {
                remaining_delay -= Time.deltaTime;
            }

            yield return null;
        }

        if (end_of_frame)
        {
            yield return GameHelper.WAIT_FOR_END_OF_FRAME;
        }

        action.Invoke();
    }

    /// <summary>
    /// Returns an XY screen position of a transform, offset by a given amount. Only works for 3D maps or 2D UI.
    /// </summary>
    public static Vector2 screen_position(this Transform transform)
    {
        return ((transform != null) ? transform.screen_position(Vector3.zero) : Vector2.zero);
    }
    public static Vector2 screen_position(this Transform transform, Vector3 offset)
    {
        if (transform == null)
        {
            return Vector2.zero;
        }

        Vector3 position = transform.position + offset;
        Camera camera = Main.Camera;

        if (transform.gameObject.layer == LayerDefinitions.Map)
        {
            camera = UIManager.Camera3D;
        }
        else if (transform.gameObject.layer == LayerDefinitions.UI)
        {
            camera = UIManager.Camera2D;
        }

        if (camera == null || UIManager.Camera2D == null)
        {
            return Vector2.zero;
        }

        Vector3 screen_position = camera.WorldToScreenPoint(position);
        return UIManager.Camera2D.ScreenToWorldPoint(screen_position);
    }

    public static AdvisorBase get_advisor(this IList<AdvisorBase> list, string id)
    {
        if (list == null || string.IsNullOrEmpty(id))
        {
            return null;
        }

        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            AdvisorBase elem = list[i];
            if (elem.UniqueID == id)
            {
                return elem;
            }
            else if (elem.DisplayNameSimplified.ToLower() == AdvisorBase.get_display_name_simplified(id).ToLower())
            {
                return elem;
            }
        }

        return null;
    }

    public static double total_change_amount(this IList<PlayerResourceDelta> data, PlayerResourceType player_resource_type)
    {
        double amount = 0.0;

        int count = data.Count;
        for (int i = 0; i < count; i++)
        {
            if (data[i].PlayerResourceType == player_resource_type)
            {
                amount += data[i].Amount;
            }
        }

        return amount;
    }

    public static void consolidate(this List<PlayerResourceDelta> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i] == null)
            {
                continue;
            }

            for (int j = i + 1; j < data.Count; j++)
            {
                if (data[j] == null)
                {
                    continue;
                }

                if (data[j].PlayerResourceType == data[i].PlayerResourceType)
                {
                    data[i] += data[j];
                    data[j] = null;
                }
            }
        }

        data.RemoveAll(x => x == null);
    }

    public static string to_short_long_string(this DateTime date)
    {
        return string.Format("{0} {1}", date.ToShortDateString(), date.ToLongTimeString());
    }

    public static double get_amount(this IList<GiftWithPurchase> gifts, PlayerResourceType player_resource_type, bool include_vip = true)
    {
        if (gifts == null)
        {
            return 0.0;
        }

        double result = 0.0;
        int count = gifts.Count;
        for (int i = 0; i < count; i++)
        {
            if (gifts[i] != null)
            {
                result += (int)gifts[i].get_amount(player_resource_type, include_vip);
            }
        }

        return result;
    }

    public static string to_debug_string<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
    {
        return "{" + string.Join(",", dictionary.Select(kv => kv.Key + "=" + kv.Value).ToArray()) + "}";
    }

    public static T max<T>(T a, T b) where T : IComparable
    {
        return (a.CompareTo(b) > 0) ? a : b;
    }

    public static T min<T>(T a, T b) where T : IComparable
    {
        return (a.CompareTo(b) <= 0) ? a : b;
    }

    public static void find_missing_enums<T>(this IList<T> list) where T : struct, IConvertible
    {
        if (list == null)
        {
            return;
        }

        Type type = typeof(T);
        if (!type.IsEnum)
        {
            return;
        }

        foreach (T t in Enum.GetValues(typeof(T)))
        {
            if (list.Contains(t))
            {
                continue;
            }
        }
    }

    public static void pad_missing_enums<T>(this Dictionary<T, string> dictionary, string pad_value = "NULL", bool replace = false) where T : struct, IConvertible
    {
        if (dictionary == null)
        {
            return;
        }

        Type type = typeof(T);
        if (!type.IsEnum)
        {
            return;
        }

        foreach (T t in Enum.GetValues(typeof(T)))
        {
            if (dictionary.ContainsKey(t))
            {
                continue;
            }

            dictionary[t] = pad_value;
        }
    }

    public static void pad_missing_enums<T>(this Dictionary<T, bool> dictionary, bool pad_value = false, bool warn = false) where T : struct, IConvertible
    {
        if (dictionary == null)
        {
            return;
        }

        Type type = typeof(T);
        if (!type.IsEnum)
        {
            return;
        }

        foreach (T t in Enum.GetValues(typeof(T)))
        {
            if (dictionary.ContainsKey(t))
            {
                continue;
            }

            dictionary[t] = pad_value;
        }
    }

    public static void pad_missing_enums<T>(this Dictionary<T, double> dictionary, double pad_value = 0.0, bool warn = false) where T : struct, IConvertible
    {
        if (dictionary == null)
        {
            return;
        }

        Type type = typeof(T);
        if (!type.IsEnum)
        {
            return;
        }

        foreach (T t in Enum.GetValues(typeof(T)))
        {
            if (dictionary.ContainsKey(t))
            {
                continue;
            }

            dictionary[t] = pad_value;
        }
    }

    public static void pad_missing_enums<T, U>(this Dictionary<T, Dictionary<U, string>> dictionary, string pad_value = "NULL", bool warn = false)
        where T : struct, IConvertible
        where U : struct, IConvertible
    {
        if (dictionary == null)
        {
            return;
        }

        Type type = typeof(T);
        if (!type.IsEnum)
        {
            return;
        }

        foreach (T t in Enum.GetValues(typeof(T)))
        {
            if (dictionary.ContainsKey(t))
            {
                continue;
            }

            dictionary[t] = new Dictionary<U, string>();
            dictionary[t].pad_missing_enums<U>(pad_value);
        }
    }

    public static bool is_null_empty(this object[] args)
    {
        return (args == null || args.Length == 0);
    }

    public static bool contains_enum<T>(this T[] args, T value) where T : struct, IConvertible
    {
        if (args == null || args.Length == 0)
        {
            return false;
        }

        Type type = typeof(T);
        if (!type.IsEnum)
        {
            return false;
        }

        int count = args.Length;
        for (int index = 0; index < count; index++)
        {
            if (args[index].Equals(value))
            {
                return true;
            }
        }

        return false;
    }

    public static T get<T>(this object[] args) where T : class
    {
        if (args.is_null_empty())
        {
            return null;
        }

        int count = args.Length;
        for (int index = 0; index < count; index++)
        {
            T item = args[index] as T;
            if (item != null)
            {
                return item;
            }
        }

        return null;
    }

    public static T get_enum<T>(this object[] args, T default_value = default(T)) where T : struct, IConvertible
    {
        if (args.is_null_empty())
        {
            return default_value;
        }

        Type type = typeof(T);
        if (!type.IsEnum)
        {
            return default_value;
        }

        int count = args.Length;
        for (int index = 0; index < count; index++)
        {
            object item = args[index];
            if (item != null && item.GetType() == type)
            {
                return (T)item;
            }
        }

        return default_value;
    }

    public static bool get_bool(this object[] args, int offset = 0, bool default_value = false)
    {
        if (args.is_null_empty())
        {
            return default_value;
        }

        int o = 0;
        int count = args.Length;
        for (int index = 0; index < count; index++)
        {
            object item = args[index];
            if (item != null && item is bool)
            {
                if (o++ == offset)
                {
                    return (bool)item;
                }
            }
        }

        return default_value;
    }

    public static double get_double(this object[] args, int offset = 0, double default_value = -1.0)
    {
        if (args.is_null_empty())
        {
            return default_value;
        }

        int o = 0;
        int count = args.Length;
        for (int index = 0; index < count; index++)
        {
            object item = args[index];
            if (item != null && item is double)
            {
                if (o++ == offset)
                {
                    return (double)item;
                }
            }
        }

        return default_value;
    }

    public static float get_float(this object[] args, int offset = 0, float default_value = -1.0f)
    {
        if (args.is_null_empty())
        {
            return default_value;
        }

        int o = 0;
        int count = args.Length;
        for (int index = 0; index < count; index++)
        {
            object item = args[index];
            if (item != null && item is float)
            {
                if (o++ == offset)
                {
                    return (float)item;
                }
            }
        }

        return default_value;
    }

    public static int get_int(this object[] args, int offset = 0, int default_value = -1)
    {
        if (args.is_null_empty())
        {
            return default_value;
        }

        int o = 0;
        int count = args.Length;
        for (int index = 0; index < count; index++)
        {
            object item = args[index];
            if (item != null && item is int)
            {
                if (o++ == offset)
                {
                    return (int)item;
                }
            }
        }

        return default_value;
    }

    public static string get_string(this object[] args, int offset = 0, string default_value = null)
    {
        if (args.is_null_empty())
        {
            return default_value;
        }

        int o = 0;
        int count = args.Length;
        for (int index = 0; index < count; index++)
        {
            string item = args[index] as string;
            if (item != null)
            {
                if (o++ == offset)
                {
                    return item;
                }
            }
        }

        return default_value;
    }

    public static int get_int(this ABVariableInt[] abv_array, LineageType lineage_type)
    {
        if (abv_array == null)
        {
            return 0;
        }

        int index = (int)lineage_type;
        if (((IList<ABVariableInt>)abv_array).is_index_valid(index))
        {
            return abv_array[index].Value;
        }

        return 0;
    }

    public static float get_float(this ABVariableFloat[] abv_array, LineageType lineage_type)
    {
        if (abv_array == null)
        {
            return 0.0f;
        }

        int index = (int)lineage_type;
        if (((IList<ABVariableFloat>)abv_array).is_index_valid(index))
        {
            return abv_array[index].Value;
        }

        return 0.0f;
    }

    public static double get_double(this ABVariableString[] abv_array, LineageType lineage_type)
    {
        if (abv_array == null)
        {
            return 0;
        }

        int index = (int)lineage_type;
        if (((IList<ABVariableString>)abv_array).is_index_valid(index))
        {
            double value = 0.0;
            if (double.TryParse(abv_array[index].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
        }

        return 0.0;
    }

    public static string get_string(this ABVariableString[] abv_array, LineageType lineage_type)
    {
        if (abv_array == null)
        {
            return string.Empty;
        }

        int index = (int)lineage_type;
        if (((IList<ABVariableString>)abv_array).is_index_valid(index))
        {
            return abv_array[index].Value;
        }

        return string.Empty;
    }

    public static ABVariableString get_abv_string(this ABVariableString[] abv_array, LineageType lineage_type)
    {
        if (abv_array == null)
        {
            return null;
        }

        int index = (int)lineage_type;
        if (((IList<ABVariableString>)abv_array).is_index_valid(index))
        {
            return abv_array[index];
        }

        return null;
    }

    public static DateTime get_date(this ABVariableString abv_string)
    {
        if (abv_string == null)
        {
            return DEFAULT_DATE;
        }

        return get_date(abv_string.Value);
    }

    public readonly static DateTime DEFAULT_DATE = DateTime.MinValue;
    public readonly static TimeSpan DEFAULT_TIME_SPAN = TimeSpan.Zero;
    private readonly static CultureInfo CULTURE = new CultureInfo("en-US");

    public static DateTime get_date(string date_string)
    {
        DateTime date = DEFAULT_DATE;
        if (string.IsNullOrEmpty(date_string))
        {
            return date;
        }

        try
        {
            date = Convert.ToDateTime(date_string, CULTURE);
        }
        catch (Exception)
        {
            date = DEFAULT_DATE;
        }

        return date;
    }

    public static string remove_diacritics(this string text)
    {
        var normalized_text = text.Normalize(NormalizationForm.FormD);
        var sb = new StringBuilder();

        foreach (char normalized_character in normalized_text)
        {
            var unicode_category = CharUnicodeInfo.GetUnicodeCategory(normalized_character);
            if (unicode_category != UnicodeCategory.NonSpacingMark)
            {
                sb.Append(normalized_character);
            }
        }

        return sb.ToString().Normalize(NormalizationForm.FormC);
    }

    public static string remove_whitespace(this string text)
    {
        return string.Join(string.Empty, text.Split((string[])null, StringSplitOptions.RemoveEmptyEntries));
    }

    public readonly static YieldInstruction
        WAIT_FOR_DECISECOND = new WaitForSeconds(0.1f),
        WAIT_FOR_HALF_SECOND = new WaitForSeconds(0.5f),
        WAIT_FOR_SECOND = new WaitForSeconds(1.0f),
        WAIT_FOR_SECONDS_02 = new WaitForSeconds(2),
        WAIT_FOR_SECONDS_03 = new WaitForSeconds(3),
        WAIT_FOR_SECONDS_04 = new WaitForSeconds(4),
        WAIT_FOR_SECONDS_05 = new WaitForSeconds(5);

    public static IEnumerator start_activity_indicator_coroutine()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        yield return WAIT_FOR_DECISECOND;
    }
}
