using UnityEngine;

/// <summary>
/// Points the player at an offer in the shop.
/// </summary>
public class ToastShopOffer : ToastBase
{
}
