/*
 * Names affordability states: Affordable is 0 and NotAffordable is 1, with Invalid as -1.
 */
using UnityEngine;

public enum PriceStatus
{
	Invalid = -1,
	Affordable,
	NotAffordable,
}
