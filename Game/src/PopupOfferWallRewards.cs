using UnityEngine;

/// <summary>
/// Shows the rewards earned on an offer wall or another incentive.
/// </summary>
public class PopupOfferWallRewards : PopupBase
{
}
