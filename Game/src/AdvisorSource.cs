/// <summary>
/// Where an advisor was obtained; AdvisorGacha maps each spin tier to its Gacha value.
/// </summary>
public enum AdvisorSource
{
	Invalid = -1,
	Debug,
	Festival,
	GachaBronze,
	GachaSilver,
	GachaGold,
	GoldEmpire,
	Pack,
	Shop,
	Tournament,
	Tutorial,
}
