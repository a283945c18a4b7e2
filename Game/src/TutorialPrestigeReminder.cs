/*
 * Shows a repeatable prompt to prestige, with its next allowed time and show count kept in
 * SaveSystem. Each heartbeat first checks whether the reminder should stop for good, because the
 * show limit is used up or the player has prestiged. Otherwise it waits for a free UI, the map
 * screen, enough input idle time, its own cooldown and TutorialPrestige00's requirements. Each
 * showing pushes the next date forward and increments the count, and it resets completion when
 * needed so that the reminder can appear again. The claim button closes the prompt and opens the
 * prestige screen.
 */
using System;
using UnityEngine;

public class TutorialPrestigeReminder : TutorialBase {
	[SerializeField] private UILabel m_label_activate;
	[SerializeField] private UILabel m_label_description;
	[SerializeField] private UILabel m_label_title;

	private const string SAVE_KEY_DATE_CAN_SHOW = "TutorialPrestigeReminder::DateCanShow";
	private const string SAVE_KEY_SHOW_COUNT = "TutorialPrestigeReminder::ShowCount";

	public static DateTime DateCanShow {
		get {
			// The default DateTime is DateTime.MinValue, so a reminder that was never saved can
			// show at once.
			return SaveSystem.get_date(SAVE_KEY_DATE_CAN_SHOW, new DateTime());
		}
		private set {
			SaveSystem.set_date(SAVE_KEY_DATE_CAN_SHOW, value);
		}
	}

	public static double SecondsUntilCanShow {
		get {
			// The value is clamped at zero: a date 30 s ahead gives 30, and any past date gives 0.
			return Math.Max(0, (DateCanShow - DateTime.UtcNow).TotalSeconds);
		}
	}

	public static int ShowCount {
		get {
			return SaveSystem.get_int(SAVE_KEY_SHOW_COUNT, 0);
		}
		private set {
			SaveSystem.set_int(SAVE_KEY_SHOW_COUNT, value);
		}
	}

	public static int RemainingShowCount {
		get {
			// With a limit of 3 and a count of 1 this returns 2, and a count of 5 is clamped to 0.
			return Mathf.Max(0, ABVariables.TUTORIAL_PRESTIGE_REMINDER_SHOW_COUNT.Value - ShowCount);
		}
	}

	public static void register() {
		// A showing saves the tutorial as complete: it registers again while showings remain.
		if (TutorialManager.is_complete<TutorialPrestigeReminder>() && RemainingShowCount <= 0) {
			return;
		}

		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	/// <summary>
	/// Dismisses before opening the prestige screen, so the screen is not blocked by this tutorial.
	/// </summary>
	public void on_claim_click() {
		dismiss();

		ScreenManager.show<ScreenPrestige>(UIShowSource.Untracked);
	}

	protected override void on_show_start() {
		base.on_show_start();

		// The plural currency name feeds both the button text and the title.
		string name_currency = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[PlayerResourceType.CurrencyPrestigeA];
		m_label_activate.text = Localization.Format("LABEL_ACTIVATE_CURRENCY_PRESTIGE", name_currency);
		m_label_title.text = Localization.Format("TITLE_PRESTIGE_ACTIVATE", name_currency);
		m_label_description.text = Localization.Get(ABVariables.TUTORIAL_PRESTIGE_REMINDER_LOCALIZATION_KEY.Value);
	}

	private static void on_tutorial_heartbeat_listener() {
		unsubscribe_and_show();
	}

	private static void unsubscribe_and_show() {
		// This check runs before the UI checks, so the reminder retires even while the UI is busy.
		if (RemainingShowCount <= 0 || Statistics.NumPrestiges > 0) {
			TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

			TutorialManager.skip<TutorialPrestigeReminder>();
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

		// This requires InputHandler's IdleTime to reach 5, so the reminder does not interrupt
		// active input.
		if (MonoBehaviourSingleton<InputHandler>.Instance.IdleTime < 5) {
			return;
		}

		if (SecondsUntilCanShow > 0) {
			return;
		}

		if (!TutorialPrestige00.AreRequirementsMet) {
			return;
		}

		// The cooldown is read in seconds and stored in UTC; a value of 3600 makes the next
		// showing possible one hour from now.
		DateCanShow = DateTime.UtcNow.AddSeconds(ABVariables.TUTORIAL_PRESTIGE_REMINDER_COOLDOWN.Value);
		// The count is raised before showing, so RemainingShowCount already counts this
		// appearance.
		ShowCount++;
		if (TutorialManager.is_complete<TutorialPrestigeReminder>()) {
			// Marked unseen again; reset registers once more, so the listener it adds replaces this one.
			TutorialManager.reset<TutorialPrestigeReminder>();
			TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;
		}
		TutorialManager.show<TutorialPrestigeReminder>();
	}
}
