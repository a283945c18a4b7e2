using System;
using UnityEngine;

/// <summary>
/// A lever of the retention decision tree. Pulling it gives a reward and raises
/// on_decision_lever_pulled_event(lever type, reward type, reward amount, node identifier).
/// </summary>
public class RetentionTreeLever
{
	#region Static Events

	public static event Action<string, string, string, string> on_decision_lever_pulled_event = null;

	#endregion
}
