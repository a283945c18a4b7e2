using System;
using UnityEngine;

/// <summary>
/// Offers VIP time for a rewarded video, claimed once the video is watched.
/// </summary>
public class PopupVideoVIP : PopupBase
{
	public void on_claim_click()
	{
		throw new NotImplementedException();
	}
}
