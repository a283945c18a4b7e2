using System;

/// <summary>
/// A franchise of a kingdom, with its gold empire state: gilded level and palette.
/// </summary>
public class BuildingFranchise : BuildingBase
{
	private const string SAVE_KEY_GILDED_LEVEL = "BuildingFranchise::{0}::GildedLevel";
	private const string SAVE_KEY_ACTIVE_PALETTE = "BuildingFranchise::{0}::ActivePalette";

	public static event Action<BuildingFranchise, double, int> on_franchise_gilded_level_event;
	public static event Action<BuildingFranchise, TierType> on_franchise_gilded_tier_event;
	public static event Action<BuildingFranchise, PaletteType, PaletteType> on_franchise_palette_changed_event;

	public BuildingFranchise(BuildingDefinitionFranchise definition) : base(definition)
	{
	}

	#region Properties

	public new BuildingDefinitionFranchise Definition { get { return (BuildingDefinitionFranchise)base.Definition; } }
	public FranchiseType FranchiseType { get { return Definition.FranchiseType; } }

	public int GildedLevel
	{
		get { return SaveSystem.get_int(string.Format(SAVE_KEY_GILDED_LEVEL, Definition.UniqueID), 0); }
		private set { SaveSystem.set_int(string.Format(SAVE_KEY_GILDED_LEVEL, Definition.UniqueID), value); }
	}

	public bool IsMaxedGilded
	{
		get
		{
			var tiers = Definition.TiersGoldEmpire;
			return tiers == null || tiers.Length == 0 || GildedLevel >= tiers[tiers.Length - 1].Level;
		}
	}

	public PaletteType ActivePalette
	{
		get { return SaveSystem.get_enum(string.Format(SAVE_KEY_ACTIVE_PALETTE, Definition.UniqueID), PaletteType.Default); }
		set
		{
			var palette_previous = ActivePalette;
			SaveSystem.set_enum(string.Format(SAVE_KEY_ACTIVE_PALETTE, Definition.UniqueID), value);
			if (palette_previous != value && on_franchise_palette_changed_event != null)
			{
				on_franchise_palette_changed_event(this, palette_previous, value);
			}
		}
	}

	#endregion
}
