using UnityEngine;

/// <summary>
/// Tells the player that the feature needs an internet connection.
/// </summary>
public class PopupNoInternet : PopupBase
{
}
