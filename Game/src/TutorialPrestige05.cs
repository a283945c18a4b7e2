using UnityEngine;

/// <summary>
/// Step 5 of the first-prestige chain: once the prestige screen has shown the prestige currency
/// earned by the first prestige, it points at the currency and tells the profit bonus it gives.
/// The player closes it; the perk chain waits for it.
/// </summary>
public class TutorialPrestige05 : TutorialInteractionHighlight
{
	[SerializeField] private UILabel m_label_description = null;

	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige05>()) { return; }

		ScreenPrestige.on_prestige_effects_complete_event += on_prestige_effects_complete_listener;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		PlayerResourceType currency_prestige_type = KingdomManager.CURRENCY_PRESTIGE[LineageType.Earth];
		string currency_prestige_string = StringDefinitions.build_string(currency_prestige_type, PlayerResourceManager.get_amount(currency_prestige_type));
		string income_bonus_string = StringDefinitions.build_percent(PlayerManager.get_prestige_income_bonus(LineageType.Earth));
		UIHelper.set_loc(m_label_description, "TUTORIAL_PRESTIGE_05", currency_prestige_string, income_bonus_string);
	}

	protected override Transform fetch_widget_transform()
	{
		ScreenPrestige screen = ScreenManager.get<ScreenPrestige>();
		if(screen == null || !screen.IsShowing) { return null; }

		return screen.WidgetCurrencyPrestige.transform;
	}

	private static void on_prestige_effects_complete_listener()
	{
		if(KingdomManager.ActiveLineage != LineageType.Earth || Statistics.get_num_prestiges(LineageType.Earth) != 1) { return; }
		if(TutorialManager.is_any_active()) { return; }

		ScreenPrestige.on_prestige_effects_complete_event -= on_prestige_effects_complete_listener;

		TutorialManager.show<TutorialPrestige05>();
	}
}
