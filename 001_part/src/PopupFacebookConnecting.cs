using UnityEngine;

/// <summary>
/// Shown while the game signs in to Facebook.
/// </summary>
public class PopupFacebookConnecting : PopupBase
{
}
