using UnityEngine;

/// <summary>
/// The second step of the lineage chain: with the fast travel popup open, it points at the Space
/// lineage, and travelling to another lineage dismisses it.
/// </summary>
public class TutorialLineage01 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialLineage01>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		KingdomManager.on_lineage_changed_event -= on_lineage_changed_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		KingdomManager.on_lineage_changed_event += on_lineage_changed_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		PopupFastTravel popup = PopupManager.get<PopupFastTravel>();
		if(popup == null) { return null; }

		Transform widget_transform = popup.get_transform_widget_lineage(LineageType.Space);
		if(widget_transform == null) { return null; }

		UIHelper.restore_buttons(widget_transform);
		return widget_transform;
	}

	private void on_lineage_changed_listener(LineageType previous_lineage_type, LineageType lineage_type)
	{	// Travelled to the new lineage
		dismiss();
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if(tutorial is TutorialLineage00)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// The fast travel popup was not opened from step zero: nothing to point at
		if(!PopupManager.is_active<PopupFastTravel>())
		{
			TutorialManager.skip<TutorialLineage01>();
			return;
		}

		TutorialManager.show<TutorialLineage01>();
	}
}
