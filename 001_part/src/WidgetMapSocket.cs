using System;
using UnityEngine;

/// <summary>
/// A building's place on the map. A click taps a purchased house or opens the building's info.
/// </summary>
public class WidgetMapSocket : MonoBehaviour
{
	[SerializeField] private WidgetMapBuildingInfo m_widget_map_building_info;

	#region Properties

	public BuildingBase Building { get; private set; }
	public WidgetMapBuildingInfo WidgetMapBuildingInfo { get { return m_widget_map_building_info; } }
	public bool IsInfoExpanded { get { return m_widget_map_building_info != null && m_widget_map_building_info.IsExpanded; } }

	public bool IsOnScreen
	{
		get { throw new NotImplementedException(); }
	}

	#endregion

	#region Methods

	public void populate(BuildingBase building)
	{
		Building = building;
		if (m_widget_map_building_info != null)
		{
			m_widget_map_building_info.populate(building);
		}
	}

	public void on_click()
	{
		throw new NotImplementedException();
	}

	public void toggle_widgets(bool is_visible)
	{
		throw new NotImplementedException();
	}

	#endregion
}
