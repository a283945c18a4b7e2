using System;
using UnityEngine;

/// <summary>
/// One sub-objective inside a festival objective row, with its progress and its reward.
/// </summary>
public class WidgetFestivalSubObjective : MonoBehaviour
{
	#region Buttons

	public void on_claim_click()
	{
		throw new NotImplementedException();
	}

	#endregion
}
