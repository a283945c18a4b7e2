using System;
using UnityEngine;

/// <summary>
/// Step 4 of the first-prestige chain that starts with TutorialPrestige00.
/// </summary>
public class TutorialPrestige04 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige04>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
