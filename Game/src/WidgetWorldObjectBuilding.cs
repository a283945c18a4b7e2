using System;
using UnityEngine;

/// <summary>
/// The look of a franchise building outside the map, drawn in one of its palettes: its icon
/// sprite, suffixed with the palette.
/// </summary>
public class WidgetWorldObjectBuilding : MonoBehaviour
{
	[SerializeField] private UISprite m_sprite;

	private BuildingFranchise m_franchise;

	public void populate(BuildingFranchise franchise)
	{
		m_franchise = franchise;
		set_palette(franchise != null ? franchise.ActivePalette : PaletteType.Default);
	}

	public void set_palette(PaletteType palette_type)
	{
		if (m_franchise == null || m_sprite == null)
		{
			return;
		}
		m_sprite.spriteName = string.Format("{0}_{1}", m_franchise.Definition.SpriteIcon, EnumCache.PALETTE_TYPE[palette_type]);
	}
}
