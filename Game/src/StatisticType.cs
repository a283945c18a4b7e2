/*
 * Identifies tracked statistics by integer value. Taps, advisors and purchases sit below 100 and
 * per-house purchases start at 100. Acquired, spent, current and max amounts fill 200 to 500, with
 * quest counts at 1000 and session time at 1100.
 */
using UnityEngine;

public enum StatisticType
{
	Invalid = -1,

	Taps,
	TapCritical,
	TapCurrencySoft,
	TapCurrencyGoldEmpire,
	TapCrateKey,
	CollectedLuckyEvents = 20,
	/// <summary>
	/// Declared out of order: UnlockedAdvisors is 30, while SwappedAdvisors, listed after it, is
	/// 21.
	/// </summary>
	UnlockedAdvisors = 30,
	SwappedAdvisors = 21,

	BuildingAdvisors = 32,
	PurchasedHouses = 40,
	PurchasedFranchises,
	UpgradedHouses,
	UpgradedFranchises,
	CurrentHighestLevelFranchise,

	UpgradedFood = 50,
	UpgradedShopping,
	UpgradedEntertainment,
	UpgradedIndustrial,
	UpgradedPublic,
	UpgradedCommerce,

	PurchasedHouseA = 100,
	PurchasedHouseB,
	PurchasedHouseC,
	PurchasedHouseD,
	PurchasedHouseE,
	PurchasedHouseF,
	PurchasedHouseG,
	PurchasedHouseH,
	PurchasedHouseI,

	AcquiredCurrencyPremium = 200,
	AcquiredCurrencyPrestige,
	AcquiredCurrencySoft,
	AcquiredIncomeMultiplier,

	SpentCurrencyPremium = 300,
	SpentCurrencyPrestige,
	SpentCurrencySoft,
	SpentIncomeMultiplier,
	
	/// <summary>
	/// The acquired, spent, current and max groups share their first four offsets, so currency
	/// prestige is 201, 301, 401 and 501. Only current and max add IncomeSoft, at 404 and 504.
	/// </summary>
	CurrentCurrencyPremium = 400,
	CurrentCurrencyPrestige,
	CurrentCurrencySoft,
	CurrentIncomeMultiplier,
	CurrentIncomeSoft,

	MaxCurrencyPremium = 500,
	MaxCurrencyPrestige,
	MaxCurrencySoft,
	MaxIncomeMultiplier,
	MaxIncomeSoft,

	GildedFranchise = 600,
	GildedTierGold,
	GildedTierPlatinum,

	NumQuestsComplete = 1000,
	NumRewardCrates,
	NumRewardCratesGold,
	NumVideosCompleted,

	SecondsInGame = 1100,
	SecondsSinceInstall,
	Session,
}
