/// <summary>
/// Offers the premium currency subscription.
/// </summary>
public class PopupCurrencyPremiumSubscriptionOffer : PopupBase
{
}
