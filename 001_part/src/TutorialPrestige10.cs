using System;
using UnityEngine;

/// <summary>
/// Step 10 of the first-prestige chain that starts with TutorialPrestige00.
/// </summary>
public class TutorialPrestige10 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige10>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
