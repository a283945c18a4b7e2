/*
 * Names product origins numbered -1 to 6, with UnitTest set apart at 100.
 */
using UnityEngine;

public enum ProductSource
{
	Invalid = -1,
	Gacha,
	IAP,
	Interstitial,
	Shop,
	Pack,
	CrateKey,
	GoldEmpire,
	UnitTest = 100,
}
