using UnityEngine;

/// <summary>
/// Shown when the player has too few crate keys to open a reward crate.
/// </summary>
public class PopupNotEnoughCrateKey : PopupBase
{
}
