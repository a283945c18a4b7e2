// Stand-in for the remote A/B configuration service: the game registers each variable with its local
// default; there are no remote values, so the local defaults stand.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// register appends one record per call, duplicates included, always with a null remote value;
/// advance_to_state only stores the string.
/// </summary>
public class ABTestManager
{
    #region Classes

    public class ABVariableData
    {
        public string LocalName { get; private set; }

        public object LocalValue { get; private set; }

        public string LeanplumName { get; private set; }

        public object LeanplumValue { get; private set; }

        public ABVariableData(string local_name, object local_value, string remote_name, object remote_value)
        {
            LocalName = local_name;
            LocalValue = local_value;
            LeanplumName = remote_name;
            LeanplumValue = remote_value;
        }
    }

    #endregion

    #region Members

    public static List<ABVariableData> all_ab_variable_data = new List<ABVariableData>();

    #endregion

    #region Properties

    public string State { get; private set; }

    #endregion

    #region Methods

    public static void register(string local_name, string remote_name, object local_value)
    {
        all_ab_variable_data.Add(new ABVariableData(local_name, local_value, remote_name, null));
    }

    public static bool try_get_remote_value(string remote_name, out string value)
    {
        value = null;
        return false;
    }

    public void advance_to_state(string state)
    {
        State = state;
    }

    #endregion
}
