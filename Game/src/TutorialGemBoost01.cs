using UnityEngine;

/// <summary>
/// Tell players about gem boosts.
/// </summary>
public class TutorialGemBoost01 : TutorialBase 
{
	/// <summary>
	/// The label text is used as a format string with a {0} placeholder for the reward amount.
	/// </summary>
	[SerializeField]
	private UILabel m_label_currency_premium;

	/// <summary>
	/// Passed as the flyoff end position, so gems fly toward this transform.
	/// </summary>
	[SerializeField]
	private Transform m_flyoff_origin;


	#region TutorialBase

	/// <summary>
	/// Registers the on popup show listener.
	/// </summary>
	public static void register()
	{
		// Check if already completed
		if (TutorialManager.is_complete<TutorialGemBoost01>())
		{
			// Completion is checked only for this step; it may still register after
			// TutorialGemBoost00 was skipped.
			return;
		}

		// Register for popup show event
		PopupBase.on_popup_show_event += on_popup_show_listener;
		// Two entry paths: the gem boost popup opening, or TutorialGemBoost00 being dismissed
		// while that popup is already open.
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	/// <summary>
	/// Button was clicked.
	/// </summary>
	public void on_button_click()
	{
		// Disable input
		disable_input(this);

		// Skip tutorial
		TutorialManager.skip<TutorialGemBoost01>();

		// Add premium currency
		PlayerResourceManager.add_amount(
			PlayerResourceType.CurrencyPremium,
			MonoBehaviourSingleton<GemBoostManager>.Instance.ActivateCost,
			PlayerResourceSource.Tutorial);

		// Show flyoff
		float delay_dismiss = FlyoffManager.show_popup_resource_flyoffs(
			this,
			PlayerResourceType.CurrencyPremium, 
			MonoBehaviourSingleton<GemBoostManager>.Instance.ActivateCost, 
			0f, m_flyoff_origin);

		// Dismiss after a delay (wait for flyoff to show)
		GameHelper.wait_to_call(this, dismiss, delay_dismiss);
	}

	/// <summary>
	/// First frame tutorial is visible.
	/// </summary>
	protected override void on_show_start()
	{
		// Classes that inherit should override as necessary and call base first
		base.on_show_start();

		// Set reward
		m_label_currency_premium.text = string.Format(m_label_currency_premium.text, MonoBehaviourSingleton<GemBoostManager>.Instance.ActivateCost.ToString("N0"));
	}

	#endregion

	/// <summary>
	/// Triggers attach when popup shows.
	/// </summary>
	private static void on_popup_show_listener(PopupBase popup)
	{
		// Check if popup is gem boost poupup
		if (popup is PopupGemBoost)
		{
			// Showing is still refused if another tutorial is active, which is why the dismiss
			// listener also retries.
			unsubscribe_and_show();
		}
	}

	/// <summary>
	/// Triggers attach when killing tutorial highlight.
	/// </summary>
	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		// Check if tutorial is TutorialGemBoost00
		if (tutorial is TutorialGemBoost00)
		{
			// TutorialGemBoost00 dismisses itself when the popup shows, so this retry covers the
			// case where its tutorial was still active at popup show.
			unsubscribe_and_show();
		}
	}

	/// <summary>
	/// Tries to unsubscribe and show the tutorial.
	/// </summary>
	private static void unsubscribe_and_show()
	{
		// Check if tutorial is active
		if (TutorialManager.is_any_active())
		{
			// Subscriptions stay on this return so the later dismiss of the active tutorial
			// retries.
			return;
		}
		
		// Check if popup gem boost is active
		if (!PopupManager.is_active<PopupGemBoost>())
		{
			// Requires the popup to be open, since the flyoff and reward only make sense over it.
			return;
		}

		// Remove event subscriptions
		PopupBase.on_popup_show_event -= on_popup_show_listener;
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// Check if gem boost has already been activated
		if (Statistics.NumGemBoost > 0)
		{
			// Skip tutorial
			TutorialManager.skip<TutorialGemBoost01>();
			TutorialManager.skip<TutorialGemBoost02>();
			// Skips the next step too, since its highlight targets activating a boost the player
			// already has.
			return;
		}

		// Show tutorial
		TutorialManager.show<TutorialGemBoost01>();
	}
}
