// Stand-in for the NGUI UI library: Localization, read from the game's Resources file "Localization" in NGUI's
// CSV format (first line "KEY,English,...", then "KEY,text,..." lines; fields may be quoted), and UILocalize
// (with this game's cache of names that labels substitute for "{Name}" tokens).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads the Localization resource once, on the first call that needs it, into a table from each
/// key to one text per language. UILocalize then puts the current language's text on its label,
/// with cached names filled in. NGUI stores the chosen language in PlayerPrefs, but the language
/// set here lasts only while the program runs.
/// </summary>
public static class Localization
{
    public delegate void OnLocalizeNotification();

    public const string RESOURCE_PATH = "Localization";

    public static OnLocalizeNotification onLocalize;
    public static bool localizationHasBeenSet = false;

    private static Dictionary<string, string[]> s_dictionary;
    private static string[] s_languages;
    private static int s_language_index = 0;

    #region properties
    public static Dictionary<string, string[]> dictionary { get { load(); return s_dictionary; } set { s_dictionary = value; } }

    public static string[] knownLanguages { get { load(); return s_languages; } }

    public static string language
    {
        get
        {
            load();
            return s_language_index < s_languages.Length ? s_languages[s_language_index] : string.Empty;
        }
        set
        {
            load();

            int index = Array.IndexOf(s_languages, value);
            if (index < 0 || (index == s_language_index && localizationHasBeenSet))
                return;

            s_language_index = index;
            localizationHasBeenSet = true;

            if (onLocalize != null)
                onLocalize();

            broadcast("OnLocalize");
        }
    }
    #endregion

    #region methods
    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key))
            return key;

        load();

        string[] values;
        if (s_dictionary.TryGetValue(key, out values) && s_language_index < values.Length)
            return values[s_language_index];

        return key;
    }

    public static string Format(string key, params object[] parameters)
    {
        return string.Format(Get(key), parameters);
    }

    public static bool Exists(string key)
    {
        load();
        return s_dictionary.ContainsKey(key);
    }

    public static bool LoadCSV(TextAsset asset)
    {
        return asset != null && LoadCSV(asset.text);
    }

    public static bool LoadCSV(string text)
    {
        List<List<string>> rows = read_csv(text);
        if (rows.Count == 0 || rows[0].Count < 2)
            return false;

        s_languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        s_dictionary = new Dictionary<string, string[]>();

        for (int i = 1; i < rows.Count; ++i)
        {
            List<string> row = rows[i];
            if (row.Count < 2 || string.IsNullOrEmpty(row[0]))
                continue;

            string[] values = new string[s_languages.Length];
            for (int j = 0; j < values.Length; ++j)
                values[j] = j + 1 < row.Count ? row[j + 1] : row[1];

            s_dictionary[row[0]] = values;
        }

        if (s_language_index >= s_languages.Length)
            s_language_index = 0;

        return true;
    }

    private static void load()
    {
        if (s_dictionary != null)
            return;

        s_dictionary = new Dictionary<string, string[]>();
        s_languages = new string[0];

        TextAsset asset = Resources.Load<TextAsset>(RESOURCE_PATH);
        if (asset == null || !LoadCSV(asset))
            Debug.LogWarning("Localization: no data in Resources/" + RESOURCE_PATH);
    }

    private static List<List<string>> read_csv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool is_quoted = false;
        bool is_empty_line = true;

        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];

            if (is_quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    ++i;
                }
                else if (c == '"')
                {
                    is_quoted = false;
                }
                else
                {
                    field.Append(c);
                }
                continue;
            }

            if (c == '"')
            {
                is_quoted = true;
                is_empty_line = false;
            }
            else if (c == ',')
            {
                row.Add(unescape(field));
                is_empty_line = false;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    ++i;

                if (!is_empty_line)
                {
                    row.Add(unescape(field));
                    rows.Add(row);
                    row = new List<string>();
                }
                is_empty_line = true;
            }
            else
            {
                field.Append(c);
                is_empty_line = false;
            }
        }

        if (!is_empty_line)
        {
            row.Add(unescape(field));
            rows.Add(row);
        }

        return rows;
    }

    private static string unescape(StringBuilder field)
    {
        string value = field.ToString().Replace("\\n", "\n");
        field.Length = 0;
        return value;
    }

    private static void broadcast(string message)
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.transform.parent == null)
                go.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion
}

public class UILocalize : MonoBehaviour
{
    public static Dictionary<Enum, string> s_cache = new Dictionary<Enum, string>();

    public static event Action on_localization_cache_changed_event;

    public string key;

    private bool m_is_started = false;

    public string value
    {
        set
        {
            if (string.IsNullOrEmpty(value))
                return;

            foreach (KeyValuePair<Enum, string> pair in s_cache)
                value = value.Replace("{" + pair.Key + "}", pair.Value);

            // Only a UILabel on this object gets the text. NGUI's UILocalize can also set the
            // default text of a UIInput whose label it is, or the sprite name of a UISprite.
            UILabel label = GetComponent<UILabel>();
            if (label != null)
                label.text = value;
        }
    }

    public static void invoke_localization_cache_changed_event()
    {
        if (on_localization_cache_changed_event != null)
            on_localization_cache_changed_event();
    }

    #region messages
    private void OnEnable()
    {
        on_localization_cache_changed_event += OnLocalize;

        if (m_is_started)
            OnLocalize();
    }

    private void OnDisable()
    {
        on_localization_cache_changed_event -= OnLocalize;
    }

    private void Start()
    {
        m_is_started = true;
        OnLocalize();
    }

    private void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel label = GetComponent<UILabel>();
            if (label != null)
                key = label.text;
        }

        if (!string.IsNullOrEmpty(key))
            value = Localization.Get(key);
    }
    #endregion
}
