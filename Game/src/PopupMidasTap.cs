/*
 * Shows the current and next Midas coefficients and charges Price for the next tier. At or above
 * MidasTierMax a purchase only closes the popup; otherwise premium currency is removed first, and
 * the tier is raised only when that removal succeeds.
 */
using System;
using UnityEngine;

/// <summary>
/// Sells the next Midas tap tier of the active lineage for premium currency: each tier multiplies
/// what a tap earns.
/// </summary>
public class PopupMidasTap : PopupBase
{
	[SerializeField] private UILabel m_label_coefficient;
	[SerializeField] private UILabel m_label_coefficient_next;
	[SerializeField] private UILabel m_label_price;

	public static PlayerResourceDelta Price
	{
		// Built anew on each read from the price of MidasTierNext, so it follows the tier after
		// increment_midas_tier.
		get { return new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, TapManager.get_midas_tap_price(TapManager.MidasTierNext)); }
	}

	public void on_purchase_click()
	{
		if (TapManager.MidasTierCurrent >= TapManager.MidasTierMax)
		{
			dismiss();
			return;
		}

		// On failure the popup stays open and the shortfall popup shows the same price.
		if (!PlayerResourceManager.remove_amount(Price, PlayerResourceSource.ProductShop))
		{
			PopupManager.show<PopupNotEnoughCurrency>(Price, UIShowSource.PopupMidasTapButtonBuy);
			return;
		}

		TapManager.increment_midas_tier(KingdomManager.ActiveLineage);
		dismiss();
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		UIHelper.set_value(m_label_coefficient, string.Format("{0}x", TapManager.MidasTapCoefficient));
		UIHelper.set_value(m_label_coefficient_next, string.Format("{0}x", TapManager.MidasTapCoefficientNext));
		UIHelper.set_value(m_label_price, Price);
	}
}
