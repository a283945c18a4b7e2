using System;
using UnityEngine;

/// <summary>
/// The last step of the first-franchise chain. Its completion turns saving on and lets banner
/// ads show.
/// </summary>
public class TutorialFranchise03 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialFranchise03>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
