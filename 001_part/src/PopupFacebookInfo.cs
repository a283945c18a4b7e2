using UnityEngine;

/// <summary>
/// Tells the player what signing in to Facebook brings and offers to sign in.
/// </summary>
public class PopupFacebookInfo : PopupBase
{
}
