/// <summary>
/// Kinds of building; Invalid is -1, so Franchise starts the count at 0.
/// </summary>
public enum BuildingType
{
	Invalid = -1,
	Franchise,
	House,
	WayfinderManagement,
}
