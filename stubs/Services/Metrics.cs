// Stand-in for the analytics SDK: every tracked event is appended as one line to metrics.log in
// Application.persistentDataPath, with the global data and the event's own data.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Metrics
{
    #region Constants

    public const string LOG_FILE = "metrics.log";

    #endregion

    #region Members

    private static Dictionary<string, string> s_global_event_data = new Dictionary<string, string>();

    #endregion

    #region Properties

    public static string LogPath { get { return Path.Combine(Application.persistentDataPath, LOG_FILE); } }

    /// <summary>
    /// The bytes written to the log since the start, as the SDK would count the bytes it sent.
    /// </summary>
    public static long NumBytesSent { get; private set; }

    #endregion

    #region Methods

    public static void initialize(string user_id, bool is_first_session, bool is_debug)
    {
        append_line(string.Format("initialize user={0} first_session={1} debug={2}", user_id, is_first_session, is_debug));
    }

    public static void add_global_event_data(string key, string value)
    {
        s_global_event_data[key] = value;
    }

    public static void track_event(MetricEventData data)
    {
        StringBuilder sb = new StringBuilder(512);
        sb.Append(data.EventName);
        sb.Append(" [").Append(data.PrimaryType).Append('/').Append(data.SecondaryType).Append('/').Append(data.TertiaryType).Append(']');
        if (data.HasEventValue)
            sb.Append(" value=").Append(data.ValueToString);

        Dictionary<string, string> event_data = new Dictionary<string, string>(s_global_event_data);
        foreach (KeyValuePair<string, string> pair in data.AdditionalData)
            event_data[pair.Key] = pair.Value;

        foreach (KeyValuePair<string, string> pair in event_data)
            sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);

        append_line(sb.ToString());
    }

    internal static void append_line(string line)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        string text = line.Replace('\n', ' ') + "\n";
        File.AppendAllText(LogPath, text);
        NumBytesSent += Encoding.UTF8.GetByteCount(text);
    }

    #endregion
}
