using System;
using UnityEngine;

/// <summary>
/// Step 3 of the first-prestige chain that starts with TutorialPrestige00.
/// </summary>
public class TutorialPrestige03 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige03>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
