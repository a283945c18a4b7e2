/*
 * Names profit boost sources valued 0 to 2 in order, with Invalid as -1.
 */
using UnityEngine;

public enum ProfitBoostSource
{
	Invalid = -1,
	CurrencyPremium,
	TokenProfitBoost,
	Video,
}
