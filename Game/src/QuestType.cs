/*
 * Names quest kinds. Implicit values run from 0, with explicit jumps at 11, 16, 50 and 60.
 */
using UnityEngine;

public enum QuestType
{
	Invalid = -1,

	AcceptLuckyEvents,
	AcceptLuckyEventsMaturationIncome,
	AcceptLuckyEventsTapCrit,

	AcquireAdvisors,
	AcquireCurrencyPrestigeA,
	AcquireTapIncomeA,

	BuyHouses,
	BuyPerksA,

	TapCritical,
	TapPremium,
	/// <summary>
	/// Values 10 and 15 are skipped. The A, B and C variants of a quest sit in the low range, the
	/// 50s and the 60s.
	/// </summary>
	TapHouse = 11,
	UpgradeFranchise,
	AcquireCrateKeys,
	SpendCurrencyPremium,
	TapGoldEmpire = 16,
	BuyGoldEmpireA,
	BuyGoldEmpireB,
	BuyGoldEmpireC,

	AcquireCurrencyPrestigeB = 50,
	AcquireTapIncomeB,
	BuyPerksB,

	AcquireCurrencyPrestigeC = 60,
	AcquireTapIncomeC,
	BuyPerksC,
}
