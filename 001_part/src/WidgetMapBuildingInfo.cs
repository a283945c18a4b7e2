using System;
using UnityEngine;

/// <summary>
/// The info of a building on the map: its level, its upgrade cost and its purchase and upgrade
/// buttons. Holding the upgrade button upgrades again and again.
/// </summary>
public class WidgetMapBuildingInfo : MonoBehaviour
{
	#region Properties

	public static bool IsMultiUpgradeActive { get; private set; }

	public BuildingBase Building { get; private set; }
	public bool IsExpanded { get; private set; }
	public bool IsShowingInfo { get; private set; }

	#endregion

	#region Methods

	public void populate(BuildingBase building)
	{
		Building = building;
	}

	public void on_for_sale_click()
	{
		throw new NotImplementedException();
	}

	public void on_press()
	{
		throw new NotImplementedException();
	}

	public void on_release()
	{
		throw new NotImplementedException();
	}

	public void refresh_upgrade_info()
	{
		throw new NotImplementedException();
	}

	public void toggle_info()
	{
		throw new NotImplementedException();
	}

	#endregion
}
