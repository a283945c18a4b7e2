/*
 * Identifies perk kinds by explicit integer values, with Invalid as -1. Because every value is
 * fixed, reordering the members changes nothing.
 */
using UnityEngine;

public enum PerkType
{
	Invalid = -1,
	/// <summary>
	/// Values 2, 4 and 6 are unused. From TapIncome at 7, the values run consecutively up to
	/// LuckyEventTapCrit at 40.
	/// </summary>
	Income = 1,
	Maturation = 3,
	UpgradeCost = 5,
	TapIncome = 7,
	TapCritPotency = 8,
	TapCritFrequency = 9,
	TapPremiumFrequency = 10,

	LuckyEventPotency = 11,
	PrestigePotency = 12,
	MilestoneCost = 13,

	CurrencyPrestigePotency = 14,
	AdvisorPassiveBonus = 15,

	GoldEmpireMilestoneCost = 16,
	GoldEmpireProductPrice = 17,
	PerkCost = 18,

	TapCrateKeyFrequency = 19,
	TapGoldEmpireFrequency = 20,
	TapFestivalFrequency = 21,

	RewardCrateCurrencyFestival = 22,
	RewardCrateCurrencyGoldEmpire = 23,
	RewardCrateProductPrice = 24,

	GachaProductPrice = 25,
	PerkRequirement = 26,
	GoldEmpireIncome = 27,
	GoldEmpireUpgradeCost = 28,

	QuestCrateCurrencyGoldEmpire = 29,
	QuestCrateCurrencySoft = 30,
	SocialCrateCurrencySoft = 31,

	LuckyEventDuration = 32,
	AdvisorProductPrice = 33,

	TournamentCrateKey = 34,
	TournamentCurrencyGoldEmpire = 35,

	FacebookCrateKey = 36,
	FacebookCurrencyGoldEmpire = 37,

	LuckyEventCurrencySoft = 38,
    LuckyEventIncome = 39,
    LuckyEventTapCrit = 40,
}
