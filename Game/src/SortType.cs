/*
 * Names sort keys numbered 0 to 3. None is 0 and therefore the default value.
 */
using UnityEngine;

public enum SortType
{
	None,
	DisplayName,
	UniqueID,
	Weight,
}
