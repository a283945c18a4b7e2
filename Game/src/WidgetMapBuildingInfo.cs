/*
 * Shows one building's name, level, income and upgrade cost on the map, and drives buying and
 * upgrading it. populate() binds the building and hooks the upgrade button's press and release to
 * on_press and on_release. A press upgrades once and starts a coroutine: after
 * m_multi_upgrade_delay it keeps upgrading every m_multi_upgrade_rate seconds until an upgrade
 * fails or the button is released. Each upgrade and each mode change is followed by
 * refresh_upgrade_info, and Update also refreshes every frame while the panel is expanded.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The info of a building on the map: its level, its income, its upgrade cost and its purchase and
/// upgrade buttons. Holding the upgrade button upgrades again and again.
/// </summary>
public class WidgetMapBuildingInfo : MonoBehaviour
{
	[SerializeField] private GameObject m_display_expanded;
	[SerializeField] private GameObject m_display_info;
	[SerializeField] private UILabel m_label_name;
	[SerializeField] private UILabel m_label_level;
	[SerializeField] private UILabel m_label_income;
	[SerializeField] private UILabel m_label_upgrade_cost;
	[SerializeField] private UILabel m_label_upgrade_count;
	[SerializeField] private UILabel m_label_upgrade_mode;
	[SerializeField] private UIButton m_button_upgrade;
	[SerializeField] private float m_multi_upgrade_delay = 0.5f;
	[SerializeField] private float m_multi_upgrade_rate = 0.1f;

	private Coroutine m_coroutine_multi_upgrade;

	#region Properties

	/// <summary>
	/// Static, so one value is shared by every instance; it is true only while a coroutine is in
	/// its repeating phase.
	/// </summary>
	public static bool IsMultiUpgradeActive { get; private set; }

	public BuildingBase Building { get; private set; }
	public bool IsExpanded { get; private set; }
	public bool IsShowingInfo { get; private set; }

	#endregion

	#region Methods

	public void populate(BuildingBase building)
	{
		Building = building;
		UIEventTrigger trigger = m_button_upgrade.GetComponent<UIEventTrigger>();
		if (trigger == null)
		{
			trigger = m_button_upgrade.gameObject.AddComponent<UIEventTrigger>();
		}
		// EventDelegate.Set replaces the existing delegates, so populating again does not stack
		// handlers.
		EventDelegate.Set(trigger.onPress, on_press);
		EventDelegate.Set(trigger.onRelease, on_release);
		expand(false);
		refresh_upgrade_info();
	}

	public void expand(bool is_expanded)
	{
		IsExpanded = is_expanded;
		NGUITools.SetActive(m_display_expanded, is_expanded);
		refresh_upgrade_info();
	}

	/// <summary>
	/// Buys the building.
	/// </summary>
	public void on_for_sale_click()
	{
		if (Building == null || Building.IsPurchased)
		{
			return;
		}

		var upgrade_info = Building.get_upgrade_info();
		if (!upgrade_info.IsValid)
		{
			show_not_enough_currency(upgrade_info);
			return;
		}

		Building.upgrade(upgrade_info);
		refresh_upgrade_info();
	}

	/// <summary>
	/// Upgrades once, then again and again while the button is held.
	/// </summary>
	public void on_press()
	{
		if (Building == null || !Building.IsPurchased)
		{
			return;
		}

		var upgrade_info = Building.get_upgrade_info();
		if (!upgrade_info.IsValid)
		{
			show_not_enough_currency(upgrade_info);
			return;
		}

		Building.upgrade(upgrade_info);
		refresh_upgrade_info();

		// Stopping any earlier coroutine first keeps at most one running per widget.
		stop_multi_upgrade();
		m_coroutine_multi_upgrade = StartCoroutine(multi_upgrade_coroutine());
	}

	public void on_release()
	{
		stop_multi_upgrade();
	}

	/// <summary>
	/// Cycles the upgrade mode of every building: one level, the most the currency buys, or up to
	/// the next milestone.
	/// </summary>
	public void on_upgrade_mode_click()
	{
		// Adds one and wraps past the last enum value back to the first. BuildingManager holds the
		// mode, so the change applies to every building.
		BuildingManager.UpgradeMode = (UpgradeMode)(((int)BuildingManager.UpgradeMode + 1) % Enum.GetValues(typeof(UpgradeMode)).Length);
		refresh_upgrade_info();
	}

	public void refresh_upgrade_info()
	{
		if (Building == null)
		{
			return;
		}

		var upgrade_info = Building.get_upgrade_info();
		UIHelper.set_value(m_label_name, Building.DisplayName);
		UIHelper.set_value(m_label_level, Building.Level);
		UIHelper.set_value(m_label_upgrade_cost, upgrade_info.Cost);
		UIHelper.set_value(m_label_upgrade_count, string.Format("x{0}", upgrade_info.Count));
		UIHelper.set_value(m_label_upgrade_mode, BuildingManager.UpgradeMode.ToString());

		var franchise = Building as BuildingFranchise;
		// Franchises report income through get_income_per_second; other buildings use Income
		// directly.
		double income = franchise != null ? franchise.get_income_per_second(true, true) : Building.Income;
		UIHelper.set_value(m_label_income, Building.Definition.CostBase.PlayerResourceType, income);

		// The upgrade button shows only for a purchased building in the expanded view; buying goes
		// through on_for_sale_click.
		NGUITools.SetActive(m_button_upgrade, Building.IsPurchased && IsExpanded);
		UIHelper.set_available(m_button_upgrade, upgrade_info.IsValid);
	}

	public void toggle_info()
	{
		IsShowingInfo = !IsShowingInfo;
		NGUITools.SetActive(m_display_info, IsShowingInfo);
	}

	private void show_not_enough_currency(BuildingBase.UpgradeInfo upgrade_info)
	{
		// No popup for a maxed building, or for one that is neither owned nor purchasable.
		if (!Building.IsMaxed && (Building.IsPurchased || Building.IsPurchasable))
		{
			PopupManager.show<PopupNotEnoughCurrency>(upgrade_info.Cost, UIShowSource.Untracked);
		}
	}

	private void stop_multi_upgrade()
	{
		if (m_coroutine_multi_upgrade != null)
		{
			StopCoroutine(m_coroutine_multi_upgrade);
			m_coroutine_multi_upgrade = null;
		}
		IsMultiUpgradeActive = false;
	}

	private IEnumerator multi_upgrade_coroutine()
	{
		yield return new WaitForSeconds(m_multi_upgrade_delay);
		IsMultiUpgradeActive = true;
		// Loops until upgrade returns false, refreshing the labels after each step.
		while (Building.upgrade(Building.get_upgrade_info()))
		{
			refresh_upgrade_info();
			yield return new WaitForSeconds(m_multi_upgrade_rate);
		}
		refresh_upgrade_info();
		IsMultiUpgradeActive = false;
		// Clearing the handle marks the coroutine as finished, so stop_multi_upgrade skips
		// StopCoroutine.
		m_coroutine_multi_upgrade = null;
	}

	private void Update()
	{
		if (IsExpanded)
		{
			refresh_upgrade_info();
		}
	}

	private void OnDisable()
	{
		// Ends any hold-to-upgrade and clears the shared static flag so it is not left true after
		// the widget goes away.
		stop_multi_upgrade();
	}

	#endregion
}
