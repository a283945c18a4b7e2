using System;
using UnityEngine;

/// <summary>
/// The second step of the lineage chain, after TutorialLineage00 has pointed at fast travel.
/// </summary>
public class TutorialLineage01 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialLineage01>()) { return; }

		throw new NotImplementedException();
	}

	protected override Transform fetch_widget_transform()
	{
		throw new NotImplementedException();
	}
}
