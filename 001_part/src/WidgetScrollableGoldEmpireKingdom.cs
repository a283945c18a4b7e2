using System;
using UnityEngine;

/// <summary>
/// A row of ScreenGoldEmpire: one kingdom (a KingdomDefinition) with its franchises and the
/// advisor granted for gilding them all.
/// </summary>
public class WidgetScrollableGoldEmpireKingdom : WidgetScrollable
{
	#region Buttons

	public void on_advisor_claim_click()
	{
		throw new NotImplementedException();
	}

	#endregion
}
