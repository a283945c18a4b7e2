using System;
using UnityEngine;

/// <summary>
/// The first step of the lucky-event chain; TutorialLuckyEvent01 follows its dismissal.
/// </summary>
public class TutorialLuckyEvent00 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialLuckyEvent00>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
