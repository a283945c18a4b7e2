/// <summary>
/// Web redirect source.
/// </summary>
public enum WebRedirectSource
{
	/// <summary>
	/// Minus one marks no source; real sources start at zero.
	/// </summary>
	Invalid = -1,
	FreeCurrencyPremium,
	IncentPowerUp,
	IncentLuckyEvent,
	IncentNotEnoughCurrency,
	IncentOfflineIncome,
	IncentRewardCrate
}
