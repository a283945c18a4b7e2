using System;
using UnityEngine;

/// <summary>
/// Confirms a prestige: claim the prestige currency and reset (the rebuild offer follows), or pay
/// the premium price (a prestige token first) to claim it without a reset.
/// </summary>
public class PopupPrestigeConfirmation : PopupBase
{
	[SerializeField] private UIButton m_button_reset;
	[SerializeField] private UIButton m_button_premium;
	[SerializeField] private UILabel m_label_currency_prestige;
	[SerializeField] private UILabel m_label_income_bonus;
	[SerializeField] private UILabel m_label_price;

	public Transform ButtonResetTransform { get { return m_button_reset.transform; } }

	public void on_claim_and_reset()
	{
		dismiss();
		PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
		PlayerManager.perform_prestige(true);
	}

	public void on_claim_with_premium_currency()
	{
		PlayerResourceDelta price = PlayerManager.PremiumPrestigePrice;
		if (!PlayerResourceManager.has_amount(price))
		{
			PopupManager.show<PopupNotEnoughCurrency>(price, UIShowSource.PopupPrestigeConfirmationButtonNoReset);
			return;
		}

		dismiss();
		if (price.PlayerResourceType == PlayerResourceType.TokenPrestige)
		{
			claim_with_premium_currency();
			return;
		}

		PopupManager.show<PopupConfirmationPremium>(Localization.Get("TITLE_CONFIRM_PRESTIGE"), Localization.Format("DESCRIPTION_CONFIRM_PRESTIGE", StringDefinitions.build_string(price)), UIShowSource.PopupPrestigeConfirmationButtonNoReset);
		PopupConfirmationPremium.OnConfirm = claim_with_premium_currency;
	}

	protected override void Awake()
	{
		base.Awake();

		m_button_reset.onClick.Add(new EventDelegate(this, "on_claim_and_reset"));
		m_button_premium.onClick.Add(new EventDelegate(this, "on_claim_with_premium_currency"));
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		LineageType lineage_type = KingdomManager.ActiveLineage;
		double potential = PlayerManager.get_potential_currency_prestige(lineage_type);
		UIHelper.set_value(m_label_currency_prestige, KingdomManager.ActiveCurrencyPrestige, potential);
		UIHelper.set_percent(m_label_income_bonus, PlayerManager.get_prestige_income_bonus(lineage_type, potential));
		UIHelper.set_value(m_label_price, PlayerManager.PremiumPrestigePrice);
	}

	private static void claim_with_premium_currency()
	{
		if (!PlayerResourceManager.remove_amount(PlayerManager.PremiumPrestigePrice, PlayerResourceSource.Prestige))
		{
			return;
		}

		PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
		PlayerManager.perform_prestige(false);
	}

	/// <summary>
	/// After a reset the rebuild is offered (ScreenManager shows the prestige screen under it on the
	/// first Earth prestige, or in the tournament's lineage); without a reset the prestige screen
	/// shows at once.
	/// </summary>
	private static void on_player_prestige_complete_listener(bool is_reset, PlayerResourceDelta currency_prestige_delta)
	{
		PlayerManager.on_player_prestige_complete_event -= on_player_prestige_complete_listener;

		if (is_reset)
		{
			PopupManager.show<PopupRebuild>(UIShowSource.PopupPrestigeConfirmationButtonReset);
		}
		else
		{
			ScreenManager.show<ScreenPrestige>(currency_prestige_delta, UIShowSource.PopupPrestigeConfirmationButtonNoReset);
		}
	}
}
