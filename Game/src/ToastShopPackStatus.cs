using UnityEngine;

/// <summary>
/// Tells the player about a shop pack they can buy.
/// </summary>
public class ToastShopPackStatus : ToastBase
{
}
