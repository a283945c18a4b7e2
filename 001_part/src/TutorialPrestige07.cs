using System;
using UnityEngine;

/// <summary>
/// Step 7 of the first-prestige chain that starts with TutorialPrestige00.
/// </summary>
public class TutorialPrestige07 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige07>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
