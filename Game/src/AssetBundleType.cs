/// <summary>
/// Asset bundle kinds, one per festival plus one for tournaments, with Invalid at -1.
/// </summary>
public enum AssetBundleType
{
	Invalid = -1,
	FestivalCapitalistHill,
	FestivalChristmas,
	FestivalEaster,
	FestivalFathersDay,
	FestivalHalloween,
	FestivalMotoCity,
	FestivalSpring,
	FestivalStPatricks,
	FestivalSummer,
	FestivalSuperBowl,
	FestivalThanksgiving,
	FestivalValentines,
	Tournaments,
}
