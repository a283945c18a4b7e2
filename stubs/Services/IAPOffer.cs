// Stand-in for the billing SDK's store offer: one product of the store catalogue (Services/iap_offers.json)
// with its prices and contents. A purchase answers unpaid unless a test's own call let it through.
using System.Collections.Generic;
using UnityEngine;

public class IAPOffer : UnityEngine.Object
{
    #region Members

    private List<string> m_entitlements;

    #endregion

    #region Properties

    public string OfferID { get; private set; }

    public string Name { get; private set; }

    public string Price { get; private set; }

    public string USDPrice { get; private set; }

    public Dictionary<string, int> consumable_info { get; private set; }

    #endregion

    #region Methods

    public IAPOffer(string offer_id, string offer_name, string price, string usd_price, Dictionary<string, int> consumables, List<string> entitlements)
    {
        OfferID = offer_id;
        Name = offer_name;
        Price = price;
        USDPrice = usd_price;
        consumable_info = consumables;
        m_entitlements = entitlements;
    }

    public bool has_entitlements()
    {
        return m_entitlements.Count > 0;
    }

    public void purchase(Dictionary<string, string> metric_data)
    {
        Debug.Log("IAPOffer: purchase requested for " + OfferID + " (" + Price + ")");

        if (IAPManager.consume_purchase_permit())
            IAPHelper.complete_purchase(this);
        else
            IAPHelper.fail_purchase(this, IAPHelper.ERROR_BILLING_UNAVAILABLE);
    }

    #endregion
}
