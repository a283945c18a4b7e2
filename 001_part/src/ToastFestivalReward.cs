using UnityEngine;

/// <summary>
/// Tells the player that a festival reward can be claimed.
/// </summary>
public class ToastFestivalReward : ToastBase
{
}
