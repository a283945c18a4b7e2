/*
 * Member values run 0 to 9 by position, not the amounts their names spell, so Five is 3.
 */
using UnityEngine;

public enum PriceTier
{
	One,
	Two,
	Three,
	Five,
	Ten,
	Fifteen,
	Twenty,
	TwentyFive,
	Fifty,
	Hundred,
}
