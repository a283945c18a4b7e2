/*
 * Identifies player resource kinds by explicit integer values. These values are not in declaration
 * order, so the number, not the position, identifies a member.
 */
using UnityEngine;

public enum PlayerResourceType
{
	Invalid = -1,
	CurrencyPremium = 1,
	CurrencyPrestigeA = 2,
	/// <summary>
	/// The lettered variants are not consecutive. PrestigeC, SoftC and IncomeMultiplierC take 50,
	/// 51 and 52, while the A and B variants stay below 12.
	/// </summary>
	CurrencyPrestigeB = 5,
	CurrencyPrestigeC = 50,

	CurrencySoftA = 3,
	CurrencySoftB = 6,
	CurrencySoftC = 51,

	CrateKey = 4,

	CurrencyGoldEmpire = 7,

	IncomeMultiplierA = 10,
	IncomeMultiplierB = 11,
	IncomeMultiplierC = 52,

	TokenGachaBronze = 20,
	TokenGachaSilver = 21,
	TokenGachaGold = 22,
	TokenPrestige = 30,
	TokenProfitBoost = 31,
	TokenQuest = 32,
	TokenQuestRefresh = 33,
	TokenProductCurrencySoft = 34,
	TokenFortuneWheel = 35,

	VIP = 40,
	VIPTime = 41,

	/// <summary>
	/// The festival currencies occupy 100 to 111, one value per festival in declaration order.
	/// </summary>
	CurrencyFestivalEaster = 100,
	CurrencyFestivalSummer = 101,
	CurrencyFestivalMotoCity = 102,
	CurrencyFestivalHalloween = 103,
	CurrencyFestivalThanksgiving = 104,
	CurrencyFestivalChristmas = 105,
	CurrencyFestivalCapitalistHill = 106,
	CurrencyFestivalSuperBowl = 107,
	CurrencyFestivalValentines = 108,
	CurrencyFestivalStPatricks = 109,
	CurrencyFestivalSpring = 110,
	CurrencyFestivalFathersDay = 111,
}
