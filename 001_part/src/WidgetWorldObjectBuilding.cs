using System;
using UnityEngine;

/// <summary>
/// The look of a franchise building outside the map, drawn in one of its palettes.
/// </summary>
public class WidgetWorldObjectBuilding : MonoBehaviour
{
	private BuildingFranchise m_franchise;

	public void populate(BuildingFranchise franchise)
	{
		m_franchise = franchise;
		set_palette(franchise.ActivePalette);
	}

	public void set_palette(PaletteType palette_type)
	{
		throw new NotImplementedException();
	}
}
