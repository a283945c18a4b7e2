using UnityEngine;

/// <summary>
/// Lucky Event 101: a message over the first lucky event popup that tells what lucky events are.
/// The player reads it and closes it; TutorialLuckyEvent01 then points at the accept button.
/// </summary>
public class TutorialLuckyEvent00 : TutorialBase
{
	[SerializeField] private UILabel m_label = null;

	public static void register()
	{
		if(TutorialManager.is_complete<TutorialLuckyEvent00>()) { return; }

		PopupBase.on_popup_show_event += on_popup_show_listener;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		string lucky_events_string = Localization.Get(ABVariables.LUCKY_EVENTS_LOCALIZATION_KEY.Value);
		UIHelper.set_loc(m_label, "TUTORIAL_LUCKY_EVENT_00", lucky_events_string);
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		LuckyEventManager.on_lucky_event_accepted_event -= on_lucky_event_listener;
		LuckyEventManager.on_lucky_event_expired_event -= on_lucky_event_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		LuckyEventManager.on_lucky_event_accepted_event += on_lucky_event_listener;
		LuckyEventManager.on_lucky_event_expired_event += on_lucky_event_listener;
	}

	private void on_lucky_event_listener(LuckyEvent lucky_event)
	{	// The event was answered while the message was up: nothing left to tell about
		dismiss();
	}

	private static void on_popup_show_listener(PopupBase popup)
	{
		if(popup is PopupLuckyEvent)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		if(TutorialManager.is_any_active()) { return; }

		PopupBase.on_popup_show_event -= on_popup_show_listener;

		if(Statistics.get_num_lucky_events_collected(LineageType.Earth) > 0)
		{	// The player has already collected a Lucky Event
			TutorialManager.skip<TutorialLuckyEvent00>();
			TutorialManager.skip<TutorialLuckyEvent01>();
			return;
		}

		TutorialManager.show<TutorialLuckyEvent00>();
	}
}
