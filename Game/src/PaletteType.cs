/*
 * Names three palettes: Default is 0, Gold is 1 and Platinum is 2, with Invalid as -1.
 */
using UnityEngine;

public enum PaletteType
{
	Invalid = -1,
	Default,
	Gold,
	Platinum,
}
