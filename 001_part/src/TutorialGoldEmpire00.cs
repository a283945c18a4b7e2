using System;
using UnityEngine;

/// <summary>
/// The first step of the gold-empire chain, before the gilding gift of TutorialGoldEmpire02.
/// </summary>
public class TutorialGoldEmpire00 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialGoldEmpire00>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
