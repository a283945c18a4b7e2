using UnityEngine;

/// <summary>
/// Step 6 of the first-prestige chain: in the prestige screen, it points at the first perk the
/// player can afford, and buying a perk dismisses it. With no affordable perk it is dismissed at
/// once and the chain moves on.
/// </summary>
public class TutorialPrestige06 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige06>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		PerkPrestige.on_perk_activated_event -= on_perk_activated_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		PerkPrestige.on_perk_activated_event += on_perk_activated_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		ScreenPrestige screen = ScreenManager.get<ScreenPrestige>();
		if(screen == null || !screen.IsShowing) { return null; }

		WidgetScrollablePerk[] widgets = screen.GetComponentsInChildren<WidgetScrollablePerk>();
		for(int i = 0; i < widgets.Length; i++)
		{
			PerkPrestige perk = widgets[i].Data as PerkPrestige;
			if(perk != null && !perk.IsActive && PlayerResourceManager.has_amount(perk.get_cost()))
			{
				return widgets[i].TransformDisplayPerk;
			}
		}

		return null;
	}

	private void on_perk_activated_listener(PerkPrestige perk)
	{	// Bought a perk
		dismiss();
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if(tutorial is TutorialPrestige05)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialPrestige06>();
	}
}
