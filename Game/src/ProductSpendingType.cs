/*
 * Names spending categories. Advisor is 0 and Shop is 1, while Misc is fixed at 50.
 */
using UnityEngine;

public enum ProductSpendingType
{
	Invalid = -1,
	Advisor,
	Shop,

	Misc = 50,
}
