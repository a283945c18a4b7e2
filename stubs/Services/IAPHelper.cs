// Stand-in for the billing SDK's static helper: offers by name, purchase results and restore. Restore finds
// nothing; purchases answer through on_purchase_successful_event or on_purchase_failed_event.
using System;
using UnityEngine;

public static class IAPHelper
{
    #region Constants

    public const string ERROR_BILLING_UNAVAILABLE = "billing unavailable";

    #endregion

    #region Events

    public static event Action<IAPOffer> on_purchase_successful_event;
    public static event Action<IAPOffer, string> on_purchase_failed_event;
    public static event Action<string> OnRestoreTransactionsFailedEvent;
    public static event Action OnRestoreTransactionsFinishedEvent;

    #endregion

    #region Methods

    /// <summary>
    /// No sale runs in this store, so the regular offer answers for both names.
    /// </summary>
    public static IAPOffer get_offer(string offer_name, string sale_name)
    {
        return IAPManager.Instance.find_offer(offer_name);
    }

    public static void restore_transactions()
    {
        Debug.Log("IAPHelper: restore found no purchases");

        if (OnRestoreTransactionsFinishedEvent != null)
            OnRestoreTransactionsFinishedEvent();
    }

    internal static void complete_purchase(IAPOffer offer)
    {
        Debug.Log("IAPHelper: purchase of " + offer.OfferID + " completed");

        if (on_purchase_successful_event != null)
            on_purchase_successful_event(offer);
    }

    internal static void fail_purchase(IAPOffer offer, string error)
    {
        Debug.Log("IAPHelper: purchase of " + offer.OfferID + " failed: " + error);

        if (on_purchase_failed_event != null)
            on_purchase_failed_event(offer, error);
    }

    #endregion
}
