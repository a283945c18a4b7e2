using System;

/// <summary>
/// A building on the map, made from its definition: a house or a franchise, with its saved level.
/// Each level costs COST_COEFFICIENT times the one before; each milestone level doubles what the
/// building earns.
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

	public const double COST_COEFFICIENT = 1.07;
	public const double MILESTONE_COEFFICIENT = 2;
	public const int LEVEL_MAX = 1000;
	public static readonly int[] MILESTONES = { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };

	private const string SAVE_KEY_LEVEL = "BuildingBase::{0}::Level";
	private const string SAVE_KEY_LEVEL_REBUILD = "BuildingBase::{0}::LevelRebuild";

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
	public bool IsMaxed { get { return Level >= LEVEL_MAX; } }

	public int Level
	{
		get { return SaveSystem.get_int(string.Format(SAVE_KEY_LEVEL, Definition.UniqueID), 0); }
		protected set { SaveSystem.set_int(string.Format(SAVE_KEY_LEVEL, Definition.UniqueID), value); }
	}

	/// <summary>
	/// The level the last prestige cleared, which a rebuild restores.
	/// </summary>
	public int LevelRebuild
	{
		get { return SaveSystem.get_int(string.Format(SAVE_KEY_LEVEL_REBUILD, Definition.UniqueID), 0); }
		private set { SaveSystem.set_int(string.Format(SAVE_KEY_LEVEL_REBUILD, Definition.UniqueID), value); }
	}

	/// <summary>
	/// A house can be bought once the kingdom before it is unlocked; a franchise once its kingdom is.
	/// </summary>
	public virtual bool IsPurchasable
	{
		get { return KingdomManager.is_kingdom_unlocked(KingdomType); }
	}

	/// <summary>
	/// What the building earns at its level: its base income times its level, doubled at each
	/// milestone reached.
	/// </summary>
	public double Income
	{
		get { return Definition.IncomeBase * Level * Math.Pow(MILESTONE_COEFFICIENT, get_num_milestones(Level)); }
	}

	#endregion

	#region Methods

	public static int get_num_milestones(int level)
	{
		int count = 0;
		while (count < MILESTONES.Length && MILESTONES[count] <= level)
		{
			count++;
		}
		return count;
	}

	/// <summary>
	/// The price of count levels from the current one.
	/// </summary>
	public double get_cost(int count)
	{
		double cost_first = Definition.CostBase.Amount * Math.Pow(COST_COEFFICIENT, Level) * get_cost_coefficient();
		return cost_first * (Math.Pow(COST_COEFFICIENT, count) - 1d) / (COST_COEFFICIENT - 1d);
	}

	/// <summary>
	/// The next upgrade in the chosen mode: one level, as many as the currency buys (Max), or as many
	/// as it buys up to the next milestone (Auto). A purchase is always one level.
	/// </summary>
	public UpgradeInfo get_upgrade_info()
	{
		int count = 1;
		if (IsPurchased && BuildingManager.UpgradeMode != UpgradeMode.One)
		{
			int limit = LEVEL_MAX - Level;
			if (BuildingManager.UpgradeMode == UpgradeMode.Auto && get_num_milestones(Level) < MILESTONES.Length)
			{
				limit = MILESTONES[get_num_milestones(Level)] - Level;
			}
			count = Math.Max(1, Math.Min(limit, get_affordable_count()));
		}

		var cost = new PlayerResourceDelta(Definition.CostBase.PlayerResourceType, get_cost(count));
		bool is_milestone = get_num_milestones(Level + count) > get_num_milestones(Level);
		bool is_valid = !IsMaxed && (IsPurchased || IsPurchasable) && PlayerResourceManager.has_amount(cost);
		return new UpgradeInfo(count, cost, is_milestone, is_valid);
	}

	/// <summary>
	/// Pays for the upgrade and adds its levels; the first level is the purchase. An upgrade without
	/// a cost is free.
	/// </summary>
	public bool upgrade(UpgradeInfo upgrade_info)
	{
		if (upgrade_info == null || !upgrade_info.IsValid)
		{
			return false;
		}

		var source = BuildingType == BuildingType.House ? PlayerResourceSource.UpgradeHouse : PlayerResourceSource.UpgradeFranchise;
		if (upgrade_info.Cost != null && !PlayerResourceManager.remove_amount(upgrade_info.Cost, source))
		{
			return false;
		}

		bool is_purchase = !IsPurchased;
		Level = Math.Min(Level + upgrade_info.Count, LEVEL_MAX);

		var handler = is_purchase ? on_building_purchase_event : on_building_upgraded_event;
		if (handler != null)
		{
			handler(this, upgrade_info);
		}
		return true;
	}

	/// <summary>
	/// Clears the level, keeping it for a rebuild.
	/// </summary>
	public void clear()
	{
		LevelRebuild = Level;
		Level = 0;
	}

	public void rebuild()
	{
		Level = Math.Max(Level, LevelRebuild);
		LevelRebuild = 0;
	}

	private int get_affordable_count()
	{
		double amount = PlayerResourceManager.get_amount(Definition.CostBase.PlayerResourceType);
		double cost_first = get_cost(1);
		if (cost_first <= 0d)
		{
			return LEVEL_MAX;
		}
		int count = (int)Math.Min(LEVEL_MAX, Math.Floor(Math.Log(amount * (COST_COEFFICIENT - 1d) / cost_first + 1d) / Math.Log(COST_COEFFICIENT)));
		while (count > 1 && get_cost(count) > amount)
		{
			count--;
		}
		return count;
	}

	private double get_cost_coefficient()
	{
		double coefficient = AdvisorManager.get_total_value(PerkType.UpgradeCost, LineageType, KingdomType);
		double perk = PerkManager.get_total_value(PerkType.UpgradeCost, LineageType);
		return perk > 0d ? coefficient * perk : coefficient;
	}

	#endregion
}
