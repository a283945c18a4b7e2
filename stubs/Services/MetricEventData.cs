// Stand-in for the analytics SDK's event record: a name, up to three type levels, the event's data and an
// optional value.
using System.Collections.Generic;

public class MetricEventData
{
    #region Properties

    public string EventName { get; private set; }

    public string PrimaryType { get; private set; }

    public string SecondaryType { get; private set; }

    public string TertiaryType { get; private set; }

    public Dictionary<string, string> AdditionalData { get; private set; }

    public bool HasEventValue { get { return m_value != null; } }

    public string ValueToString { get { return HasEventValue ? m_value.ToString() : string.Empty; } }

    #endregion

    #region Members

    private object m_value;

    #endregion

    #region Methods

    public MetricEventData(string event_name, string primary_type)
        : this(event_name, primary_type, null, null, null, null) {}

    public MetricEventData(string event_name, string primary_type, string secondary_type)
        : this(event_name, primary_type, secondary_type, null, null, null) {}

    public MetricEventData(string event_name, string primary_type, Dictionary<string, string> data)
        : this(event_name, primary_type, null, null, data, null) {}

    public MetricEventData(string event_name, string primary_type, string secondary_type, string tertiary_type)
        : this(event_name, primary_type, secondary_type, tertiary_type, null, null) {}

    public MetricEventData(string event_name, string primary_type, string secondary_type, Dictionary<string, string> data)
        : this(event_name, primary_type, secondary_type, null, data, null) {}

    public MetricEventData(string event_name, string primary_type, string secondary_type, string tertiary_type, Dictionary<string, string> data)
        : this(event_name, primary_type, secondary_type, tertiary_type, data, null) {}

    public MetricEventData(string event_name, string primary_type, string secondary_type, Dictionary<string, string> data, object value)
        : this(event_name, primary_type, secondary_type, null, data, value) {}

    public MetricEventData(string event_name, string primary_type, string secondary_type, string tertiary_type, Dictionary<string, string> data, object value)
    {
        EventName = event_name;
        PrimaryType = primary_type;
        SecondaryType = secondary_type;
        TertiaryType = tertiary_type;
        AdditionalData = data ?? new Dictionary<string, string>();
        m_value = value;
    }

    #endregion
}
