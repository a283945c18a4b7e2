/// <summary>
/// Lineages of the game; Invalid is -1, so Earth, Space and Jungle cast to 0, 1 and 2 and can index
/// per-lineage arrays.
/// </summary>
public enum LineageType
{
	Invalid = -1,
	Earth,
	Space,
	Jungle,
}
