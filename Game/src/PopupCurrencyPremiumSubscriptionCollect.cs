using UnityEngine;

/// <summary>
/// Hands out the premium currency subscription's daily amount.
/// </summary>
public class PopupCurrencyPremiumSubscriptionCollect : PopupBase
{
}
