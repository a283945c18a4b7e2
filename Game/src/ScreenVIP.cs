using UnityEngine;

/// <summary>
/// The VIP screen: the VIP level, its bonuses and its time. Once VIP has run out, a video gives
/// VIP time back.
/// </summary>
public class ScreenVIP : ScreenBase
{
	[SerializeField] private UILabel m_label_level;
	[SerializeField] private UILabel m_label_points;
	[SerializeField] private UILabel m_label_bonus_currency_premium;
	[SerializeField] private UILabel m_label_bonus_currency_prestige;

	public void on_video_click()
	{
		if (VIPManager.Level > 0 && VIPManager.SecondsRemaining <= 0d)
		{
			PopupManager.show<PopupVideoVIP>(UIShowSource.Untracked);
		}
	}

	public override void refresh()
	{
		base.refresh();

		UIHelper.set_value(m_label_level, VIPManager.Level);
		UIHelper.set_value(m_label_points, PlayerResourceType.VIP, PlayerResourceManager.get_amount(PlayerResourceType.VIP));
		UIHelper.set_percent(m_label_bonus_currency_premium, VIPManager.CoefficientCurrencyPremium);
		UIHelper.set_percent(m_label_bonus_currency_prestige, VIPManager.CoefficientCurrencyPrestige);
		UIHelper.set_timer(m_label_timer, VIPManager.SecondsRemaining);
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		VIPManager.IsNewLevel = false;
		refresh();
	}
}
