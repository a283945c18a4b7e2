using System;
using UnityEngine;

/// <summary>
/// A building's place on the map, named after its building. A click taps a purchased house, and
/// opens or closes the info of any other building.
/// </summary>
public class WidgetMapSocket : MonoBehaviour
{
	[SerializeField] private WidgetMapBuildingInfo m_widget_map_building_info;

	#region Properties

	public BuildingBase Building { get; private set; }
	public WidgetMapBuildingInfo WidgetMapBuildingInfo { get { return m_widget_map_building_info; } }
	public bool IsInfoExpanded { get { return m_widget_map_building_info != null && m_widget_map_building_info.IsExpanded; } }

	/// <summary>
	/// On the map screen, in the kingdom it shows.
	/// </summary>
	public bool IsOnScreen
	{
		get
		{
			ScreenMap screen = ScreenManager.get<ScreenMap>();
			return Building != null && gameObject.activeInHierarchy && screen != null && screen.IsShowing && screen.VisibleKingdomType == Building.KingdomType;
		}
	}

	#endregion

	#region Methods

	public void populate(BuildingBase building)
	{
		Building = building;
		if (building != null)
		{
			name = building.Definition.UniqueID;
		}
		if (m_widget_map_building_info != null)
		{
			m_widget_map_building_info.populate(building);
		}
	}

	public void on_click()
	{
		if (Building == null)
		{
			return;
		}

		var house = Building as BuildingHouse;
		if (house != null && house.IsPurchased)
		{
			house.tap();
			if (m_widget_map_building_info != null && !m_widget_map_building_info.IsExpanded)
			{
				m_widget_map_building_info.expand(true);
			}
			return;
		}

		if (m_widget_map_building_info != null)
		{
			m_widget_map_building_info.expand(!m_widget_map_building_info.IsExpanded);
		}
	}

	public void toggle_widgets(bool is_visible)
	{
		NGUITools.SetActive(m_widget_map_building_info, is_visible);
	}

	#endregion
}
