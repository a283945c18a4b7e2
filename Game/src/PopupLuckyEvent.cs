/*
 * Reads LuckyEventManager.PendingLuckyEvent when shown, closing at once if there is none, then
 * fills the reward label (a lump sum for an instant event, else amount, type and duration) and the
 * doubling price, and turns on only the doubling button that matches the event's DoublingType.
 * Both doubling paths mark the event doubled and then go through on_accept_click, so the event is
 * accepted before dismiss, and on_dismiss_start's expire runs afterwards.
 */
using System;
using UnityEngine;

/// <summary>
/// Offers the pending lucky event: accept it, or double it with a video or premium currency.
/// Closing the popup declines the event.
/// </summary>
public class PopupLuckyEvent : PopupBase
{
	[SerializeField] private UIButton m_button_accept;
	[SerializeField] private UIButton m_button_watch;
	[SerializeField] private UIButton m_button_currency_premium;
	[SerializeField] private UILabel m_label_reward;
	[SerializeField] private UILabel m_label_doubling_price;

	public static event Action on_watch_click_event;

	public Transform ButtonAcceptTransform { get { return m_button_accept.transform; } }

	public void on_accept_click()
	{
		LuckyEventManager.accept();
		dismiss();
	}

	public void on_currency_premium_click()
	{
		PlayerResourceDelta price = LuckyEventManager.DoublingPrice;
		// remove_amount both checks and takes the price; when it returns false the popup stays
		// open and the shortfall popup gets the same price.
		if (!PlayerResourceManager.remove_amount(price, PlayerResourceSource.LuckyEvent))
		{
			PopupManager.show<PopupNotEnoughCurrency>(price, UIShowSource.PopupLuckyEventButtonCurrencyPremium);
			return;
		}

		// Marked before on_accept_click, which accepts and then dismisses.
		LuckyEventManager.PendingLuckyEvent.IsDoubled = true;
		on_accept_click();
	}

	public void on_watch_click()
	{
		// Listeners hear the click before the base video flow starts.
		if (on_watch_click_event != null)
			on_watch_click_event();

		on_watch_video_click();
	}

	/// <summary>
	/// Points come from PopupManager's reward listener; zero or negative points, or no pending
	/// event, grant nothing and return false.
	/// </summary>
	public override bool on_incent_complete(int points = 0)
	{
		LuckyEvent lucky_event = LuckyEventManager.PendingLuckyEvent;
		if (points <= 0 || lucky_event == null)
			return false;

		lucky_event.IsIncentivized = lucky_event.IsDoubled = true;
		on_accept_click();
		return true;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		LuckyEvent lucky_event = LuckyEventManager.PendingLuckyEvent;
		if (lucky_event == null)
		{
			dismiss();
			return;
		}

		if (lucky_event.IsInstant)
			UIHelper.set_value(m_label_reward, StringDefinitions.build_string(LuckyEventManager.get_lump_sum(lucky_event)));
		else
			UIHelper.set_loc(m_label_reward, "PHRASE_LUCKY_EVENT_TIMED", lucky_event.Amount, StringDefinitions.DISPLAY_NAMES_LUCKY_EVENT[lucky_event.LuckyEventType], StringDefinitions.build_timer(lucky_event.Duration));

		UIHelper.set_value(m_label_doubling_price, LuckyEventManager.DoublingPrice);
		NGUITools.SetActive(m_button_watch, lucky_event.DoublingType == LuckyEventDoubling.IncentVideo);
		NGUITools.SetActive(m_button_currency_premium, lucky_event.DoublingType == LuckyEventDoubling.CurrencyPremium);
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		// Runs on every dismiss, including after an accept.
		LuckyEventManager.expire();
	}
}
