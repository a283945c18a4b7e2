using UnityEngine;
using MiniJSON;

/// <summary>
/// Loot table variant.
/// </summary>
public enum LootTableVariant
{
	/// <summary>
	/// Minus one marks an unset variant, so the real variants start at zero.
	/// </summary>
	Invalid = -1,
	Proto_A,
	Proto_B
}
