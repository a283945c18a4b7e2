/// <summary>
/// Kinds of lucky event reward; Invalid (-1) marks that no event is pending or running.
/// </summary>
public enum LuckyEventType
{
	Invalid = -1,
	CurrencySoft,
	CurrencyPremium,
	MaturationIncome,
	TapIncome,
	TapCrit,
	TokenPrestige,
	TokenGachaBronze,
	TokenGachaSilver,
	TokenGachaGold,
	TokenProfitBoost,
	TokenProductCurrencySoft,
}
