/*
 * Is the first of three chained prestige perk steps and is driven by the tutorial heartbeat. It
 * waits until TutorialPrestige05 is complete, the map is active and the player holds enough
 * prestige currency. If any Earth perk is already active, it skips the whole chain. Otherwise it
 * highlights the HUD menu button and dismisses itself once the menu screen opens, and
 * TutorialPrestigePerk01 listens for that dismissal.
 */
using UnityEngine;

public class TutorialPrestigePerk00 : TutorialInteractionHighlight {
	[SerializeField] private UILabel m_label_description;

	/// <summary>
	/// This is the minimum CurrencyPrestigeA amount: with 9 the step keeps waiting, with 10 it may
	/// proceed.
	/// </summary>
	private const double CURRENCY_PRESTIGE = 10;

	public static void register() {
		if (TutorialManager.is_complete<TutorialPrestigePerk00, TutorialPrestigePerk02>()) {
			return;
		}

		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	protected override void on_dismiss_start() {
		base.on_dismiss_start();

		ScreenBase.on_screen_show_event -= on_screen_show_listener;
	}

	protected override void add_listeners() {
		base.add_listeners();

		// ScreenBase.on_screen_show_event is static, so on_dismiss_start removes exactly this
		// subscription.
		ScreenBase.on_screen_show_event += on_screen_show_listener;
	}

	protected override Transform fetch_widget_transform() {
		UIHelper.restore_buttons(UIManager.HUDTop.ButtonMenuTransform);

		return UIManager.HUDTop.ButtonMenuTransform;
	}

	protected override void on_show_start() {
		base.on_show_start();

		// The description text comes from an A/B-controlled localization key, not a fixed one.
		m_label_description.text = Localization.Get(ABVariables.TUTORIAL_PRESTIGE_PERK_STEP_ZERO_LOCALIZATION_KEY.Value);
	}

	private void on_screen_show_listener(ScreenBase screen) {
		if (screen is ScreenMenu) {
			dismiss();
		}
	}

	private static void on_tutorial_heartbeat_listener() {
		unsubscribe_and_show();
	}

	private static void unsubscribe_and_show() {
		if (!TutorialManager.is_complete<TutorialPrestige05>()) {
			return;
		}

		if (TutorialManager.is_ui_busy(true)) {
			return;
		}

		if (!ScreenManager.is_active<ScreenMap>()) {
			return;
		}

		if (TutorialManager.is_on_cooldown()) {
			return;
		}

		if (PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPrestigeA) < CURRENCY_PRESTIGE) {
			return;
		}

		// The listener is removed before the perk check, so the skip path and the show path each
		// run at most once.
		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		// Only show this when the player hasn't activated any perks
		if (PerkManager.get_perks(LineageType.Earth).Find(x => x.IsActive) != null) {
			// All three steps are marked skipped so that no part of the chain shows to a player
			// who already uses perks.
			TutorialManager.skip<TutorialPrestigePerk00>();
			TutorialManager.skip<TutorialPrestigePerk01>();
			TutorialManager.skip<TutorialPrestigePerk02>();
			return;
		}

		TutorialManager.show<TutorialPrestigePerk00>();
	}
}
