/*
 * Bronze to Platinum are 0 to 3, while None and Global sit apart at 10 and 11.
 */
using UnityEngine;

public enum TierType
{
	Invalid = -1,

	Bronze = 0,
	Silver = 1,
	Gold = 2,
	Platinum = 3,

	None = 10,
	Global = 11,
}
