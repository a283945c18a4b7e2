using System;
using UnityEngine;

/// <summary>
/// Tells the player that a new house can be bought: the house of the next kingdom of the active
/// lineage, once the player can pay for it. A click moves the map to it.
/// </summary>
public class ToastHouse : ToastBase
{
	/// <summary>
	/// The first house of the active lineage not yet bought, or null.
	/// </summary>
	public static BuildingHouse NextHouse
	{
		get
		{
			var kingdoms = KingdomManager.KINGDOMS[KingdomManager.ActiveLineage];
			for (int i = 0; i < kingdoms.Count; ++i)
			{
				var house = BuildingManager.get_house(kingdoms[i]);
				if (house != null && !house.IsPurchased)
				{
					return house;
				}
			}
			return null;
		}
	}

	public override bool is_relevant()
	{
		var house = NextHouse;
		return house != null && house.IsPurchasable && house.get_upgrade_info().IsValid;
	}

	public override void on_click()
	{
		base.on_click();

		var house = NextHouse;
		ScreenMap screen = ScreenManager.get<ScreenMap>();
		if (house != null && screen != null)
		{
			// The toast goes once the map has reached the house, where its tutorial points next.
			screen.scroll_to_socket(house.KingdomType, () => dismiss());
			return;
		}
		dismiss();
	}
}
