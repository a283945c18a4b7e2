/// <summary>
/// Keys for localized texts kept in a cache, such as currency names in singular and plural.
/// </summary>
public enum LocalizationCacheType
{
	CurrencyFestival,
	CurrencyFestivalPlural,
	CurrencyPrestige,
	CurrencyPrestigePlural,
	CurrencySoft,
	CurrencySoftPlural,
	Festival,
	IncomeBoost,
	Kingdom,
	TournamentLeague,
	TournamentLineage,
}
