/// <summary>
/// The seasonal festivals. Each has its own festival currency (FestivalManager.CURRENCY_FESTIVAL).
/// </summary>
public enum FestivalType
{
	Invalid = -1,
	CapitalistHill,
	Christmas,
	Easter,
	FathersDay,
	Halloween,
	MotoCity,
	Spring,
	StPatricks,
	Summer,
	SuperBowl,
	Thanksgiving,
	Valentines,
}
