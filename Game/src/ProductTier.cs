/*
 * Values run 0 to 9 by position, so VanillaA to VanillaC follow Six as 7 to 9.
 */
using UnityEngine;

public enum ProductTier
{
	Zero,
	One,
	Two,
	Three,
	Four,
	Five,
	Six,

	VanillaA,
	VanillaB,
	VanillaC,
}
