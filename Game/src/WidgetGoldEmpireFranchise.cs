using System;
using UnityEngine;

/// <summary>
/// One franchise inside a gold empire kingdom row, with its gilded level and upgrade.
/// </summary>
public class WidgetGoldEmpireFranchise : MonoBehaviour
{
	[SerializeField] private UILabel m_label_name;
	[SerializeField] private UILabel m_label_level;
	[SerializeField] private UILabel m_label_cost;
	[SerializeField] private UIButton m_button_upgrade;

	public BuildingFranchise Franchise { get; private set; }

	public void populate(BuildingFranchise franchise)
	{
		Franchise = franchise;
		refresh();
	}

	public void refresh()
	{
		var tiers = Franchise.Definition.TiersGoldEmpire;

		UIHelper.set_value(m_label_name, Franchise.DisplayName);
		UIHelper.set_progress(m_label_level, Franchise.GildedLevel, tiers[tiers.Length - 1].Level);
		UIHelper.set_value(m_label_cost, PlayerResourceType.CurrencyGoldEmpire, Franchise.IsMaxedGilded ? 0d : Franchise.Definition.get_gilded_upgrade_cost(Franchise.GildedLevel + 1));
		m_button_upgrade.IsAvailable = Franchise.IsPurchased && !Franchise.IsMaxedGilded;
	}

	#region Buttons

	/// <summary>
	/// Gilds one level; without enough gold empire currency the offer popup is shown instead. A tier
	/// that brings a palette equips it and reveals it.
	/// </summary>
	public void on_upgrade_click()
	{
		if (!Franchise.IsPurchased || Franchise.IsMaxedGilded)
			return;

		if (!PlayerResourceManager.has_amount(PlayerResourceType.CurrencyGoldEmpire, Franchise.Definition.get_gilded_upgrade_cost(Franchise.GildedLevel + 1)))
		{
			PopupManager.show<PopupCurrencyGoldEmpireOffer>(UIShowSource.WidgetGoldEmpireFranchiseButtonUpgrade);
			return;
		}

		TierType tier_type = Franchise.GildedTier;
		if (!Franchise.upgrade_gilded())
			return;

		if (Franchise.GildedTier != tier_type && GoldEmpireManager.PALETTE_TYPE.ContainsKey(Franchise.GildedTier))
		{
			Franchise.ActivePalette = GoldEmpireManager.PALETTE_TYPE[Franchise.GildedTier];
			PopupManager.show<PopupGoldEmpirePaletteReveal>(Franchise, UIShowSource.WidgetGoldEmpireFranchiseButtonUpgrade);
		}

		WidgetScrollable row = GetComponentInParent<WidgetScrollable>();
		if (row != null)
			row.refresh();
		else
			refresh();
	}

	public void on_palette_click()
	{
		PopupManager.show<PopupGoldEmpirePaletteSelect>(Franchise, UIShowSource.WidgetGoldEmpireFranchiseButtonPalette);
	}

	#endregion
}
