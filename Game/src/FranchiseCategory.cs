/// <summary>
/// Franchise categories; Invalid (-1) marks none, the rest count from zero.
/// </summary>
public enum FranchiseCategory
{
	Invalid = -1,
	Food,
	Shopping,
	Entertainment,
	Industrial,
	Public,
	Commerce,
}
