using System;

/// <summary>
/// A building on the map, made from its definition: a house or a franchise, with its saved level.
/// </summary>
public abstract class BuildingBase
{
	/// <summary>
	/// What the next upgrade of a building would be: how many levels, at what cost, and whether it
	/// reaches a milestone.
	/// </summary>
	public class UpgradeInfo
	{
		public int Count { get; private set; }
		public PlayerResourceDelta Cost { get; private set; }
		public bool IsMilestone { get; private set; }
		public bool IsValid { get; private set; }

		public UpgradeInfo(int count, PlayerResourceDelta cost, bool is_milestone, bool is_valid)
		{
			Count = count;
			Cost = cost;
			IsMilestone = is_milestone;
			IsValid = is_valid;
		}
	}

	private const string SAVE_KEY_LEVEL = "BuildingBase::{0}::Level";

	public static event Action<BuildingBase, UpgradeInfo> on_building_purchase_event;
	public static event Action<BuildingBase, UpgradeInfo> on_building_upgraded_event;

	protected BuildingBase(BuildingDefinition definition)
	{
		Definition = definition;
	}

	#region Properties

	public BuildingDefinition Definition { get; private set; }
	public BuildingType BuildingType { get { return Definition.BuildingType; } }
	public KingdomType KingdomType { get { return Definition.KingdomType; } }
	public LineageType LineageType { get { return KingdomManager.get_lineage_type(KingdomType); } }
	public virtual string DisplayName { get { return Definition.DisplayName; } }
	public bool IsPurchased { get { return Level > 0; } }

	public int Level
	{
		get { return SaveSystem.get_int(string.Format(SAVE_KEY_LEVEL, Definition.UniqueID), 0); }
		protected set { SaveSystem.set_int(string.Format(SAVE_KEY_LEVEL, Definition.UniqueID), value); }
	}

	#endregion

	#region Methods

	public UpgradeInfo get_upgrade_info()
	{
		throw new NotImplementedException();
	}

	#endregion
}
