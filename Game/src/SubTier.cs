/*
 * Numbers the sub-tiers One = 1 to Ten = 10, so each value matches its name. Invalid is -1, and 0
 * has no name.
 */
using UnityEngine;

public enum SubTier
{
	Invalid = -1,

	One = 1,
	Two,
	Three,
	Four,
	Five,
	Six,
	Seven,
	Eight,
	Nine,
	Ten,
}
