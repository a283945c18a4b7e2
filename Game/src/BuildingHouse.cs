using System;
using System.Collections.Generic;

/// <summary>
/// The house of a kingdom. Tapping it earns income; a critical tap earns more, or drops premium
/// currency, a crate key, gold empire or festival currency within their daily limits.
/// </summary>
public class BuildingHouse : BuildingBase
{
	/// <summary>
	/// What one tap on a house gave.
	/// </summary>
	public class TapInfo
	{
		public BuildingHouse House { get; private set; }
		public PlayerResourceType PlayerResourceType { get; set; }
		public double Amount { get; set; }
		public bool IsCritical { get; set; }
		public bool IsAffectedByAdvisors { get; set; }

		public TapInfo(BuildingHouse house)
		{
			House = house;
		}
	}

	public static event Action<TapInfo> on_house_tap_event;

	public BuildingHouse(BuildingDefinition definition) : base(definition)
	{
	}

	#region Properties

	/// <summary>
	/// The first house of a lineage is its starter; each other house needs the kingdom before it.
	/// </summary>
	public override bool IsPurchasable
	{
		get
		{
			List<KingdomType> kingdoms = KingdomManager.KINGDOMS[LineageType];
			int index = kingdoms.IndexOf(KingdomType);
			return index == 0 || KingdomManager.is_kingdom_unlocked(kingdoms[index - 1]);
		}
	}

	#endregion

	#region Methods

	public TapInfo tap()
	{
		var tap_info = new TapInfo(this);
		tap_info.PlayerResourceType = get_drop_type();
		tap_info.IsCritical = tap_info.PlayerResourceType != PlayerResourceType.Invalid;
		tap_info.Amount = 1d;

		if (!tap_info.IsCritical)
		{
			double advisor = AdvisorManager.get_total_value(PerkType.TapIncome, LineageType, KingdomType);
			double perk = PerkManager.get_total_value(PerkType.TapIncome, LineageType);
			tap_info.PlayerResourceType = KingdomManager.CURRENCY_SOFT[LineageType];
			tap_info.IsAffectedByAdvisors = advisor != 1d;
			tap_info.Amount = (Income + BuildingManager.IncomePerSecond * TapManager.TapIncomeCoefficient) * advisor * (perk > 0d ? perk : 1d) * LuckyEventManager.get_multiplier(LuckyEventType.TapIncome);

			double chance = (TapManager.CriticalTapChance + AdvisorManager.get_total_value(PerkType.TapCritFrequency, LineageType)) * LuckyEventManager.get_multiplier(LuckyEventType.TapCrit);
			if (UnityEngine.Random.value < chance)
			{
				double potency = AdvisorManager.get_total_value(PerkType.TapCritPotency, LineageType) * Math.Max(1d, PerkManager.get_total_value(PerkType.TapCritPotency, LineageType));
				tap_info.IsCritical = true;
				tap_info.Amount *= TapManager.CriticalTapIncomeCoefficient * potency;
			}
		}

		PlayerResourceManager.add_amount(tap_info.PlayerResourceType, tap_info.Amount, PlayerResourceSource.Tap);

		if (on_house_tap_event != null)
		{
			on_house_tap_event(tap_info);
		}
		return tap_info;
	}

	/// <summary>
	/// Rolls once over the drop chances that are still open today, stacked; Invalid when nothing
	/// drops. A forced drop's chance is 1, so it always wins its slot.
	/// </summary>
	private static PlayerResourceType get_drop_type()
	{
		double roll = UnityEngine.Random.value;
		double chance = 0d;
		var drops = new PlayerResourceType[] { PlayerResourceType.CurrencyPremium, PlayerResourceType.CrateKey, PlayerResourceType.CurrencyGoldEmpire, FestivalManager.ActiveCurrencyFestival };
		for (int i = 0; i < drops.Length; ++i)
		{
			if (drops[i] == PlayerResourceType.Invalid || (i < 3 && PlayerResourceManager.is_at_daily_limit_tap(drops[i])))
			{
				continue;
			}

			chance += get_drop_chance(i);
			if (roll < chance)
			{
				return drops[i];
			}
		}
		return PlayerResourceType.Invalid;
	}

	private static double get_drop_chance(int index)
	{
		switch (index)
		{
			case 0: return TapManager.CriticalTapPremiumChance + AdvisorManager.get_total_value(PerkType.TapPremiumFrequency, KingdomManager.ActiveLineage);
			case 1: return TapManager.CriticalTapCrateKeyChance + AdvisorManager.get_total_value(PerkType.TapCrateKeyFrequency, KingdomManager.ActiveLineage);
			case 2: return TapManager.CriticalTapGoldEmpireChance + AdvisorManager.get_total_value(PerkType.TapGoldEmpireFrequency, KingdomManager.ActiveLineage);
		}
		return TapManager.CriticalTapFestivalChance + AdvisorManager.get_total_value(PerkType.TapFestivalFrequency, KingdomManager.ActiveLineage);
	}

	#endregion
}
