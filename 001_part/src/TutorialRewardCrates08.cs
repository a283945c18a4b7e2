using System;
using UnityEngine;

/// <summary>
/// The last step of the reward-crates chain; the ironSource offer-wall chain waits for it.
/// </summary>
public class TutorialRewardCrates08 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialRewardCrates08>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
