using System;
using UnityEngine;

/// <summary>
/// Confirms a prestige: claim the prestige currency and reset, or pay the premium price to claim
/// it without a reset.
/// </summary>
public class PopupPrestigeConfirmation : PopupBase
{
	public void on_claim_and_reset()
	{
		dismiss();
		PlayerManager.perform_prestige(true);
	}

	public void on_claim_with_premium_currency()
	{
		throw new NotImplementedException();
	}
}
