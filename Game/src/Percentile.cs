/*
 * Each member's value equals the percentage its name gives, so casting TopTen to int yields 10.
 * Invalid is -1.
 */
using UnityEngine;

public enum Percentile
{
	Invalid = -1,
	TopOne = 1,
	TopTwo = 2,
	TopThree = 3,
	TopTen = 10,
	TopTwentyFive = 25,
	TopFifty = 50,
	TopEighty = 80,
	TopNinety = 90,
	TopHundred = 100,
}
