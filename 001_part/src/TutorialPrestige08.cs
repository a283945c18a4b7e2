using System;
using UnityEngine;

/// <summary>
/// Step 8 of the first-prestige chain that starts with TutorialPrestige00.
/// </summary>
public class TutorialPrestige08 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige08>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
