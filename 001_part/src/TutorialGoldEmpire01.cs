using System;
using UnityEngine;

/// <summary>
/// The second step of the gold-empire chain; TutorialGoldEmpire02 follows its dismissal.
/// </summary>
public class TutorialGoldEmpire01 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialGoldEmpire01>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
