/// <summary>
/// Advisor sort orders, owned or by rarity, with Invalid at -1.
/// </summary>
public enum AdvisorSortType
{
	Invalid = -1,
	Owned,
	Rarity,
}
