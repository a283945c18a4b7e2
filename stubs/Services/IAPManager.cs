// Stand-in for the billing SDK's manager: the store catalogue comes from Services/iap_offers.json. No
// purchase is ever paid; only a test's own call to test_complete_next_purchase lets the next one through.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The catalogue loads on the first initialize or find_offer call. It stays an empty store if the
/// file is missing, with no retry. The permit set by test_complete_next_purchase is cleared by
/// consume_purchase_permit, so it covers one purchase only.
/// </summary>
public class IAPManager
{
    #region Constants

    private const string OFFERS_FILE = "iap_offers.json";

    #endregion

    #region Members

    private static bool s_is_next_purchase_permitted;

    private Dictionary<string, IAPOffer> m_offers;

    #endregion

    #region Properties

    public static IAPManager Instance { get; } = new IAPManager();

    /// <summary>
    /// Kept for the callers that set it; no flag lets a purchase through.
    /// </summary>
    public static bool DebugBypassIAP
    {
        get { return false; }
        set { }
    }

    #endregion

    #region Methods

    public void initialize()
    {
        load_offers();
        Debug.Log("IAPManager: store ready with " + m_offers.Count + " offers");
    }

    public IAPOffer find_offer(string offer_name)
    {
        load_offers();

        IAPOffer offer;
        if (string.IsNullOrEmpty(offer_name) || !m_offers.TryGetValue(offer_name, out offer))
            return null;

        return offer;
    }

    /// <summary>
    /// Test hook: decides whether the next purchase completes as paid.
    /// </summary>
    public static void test_complete_next_purchase(bool is_permitted)
    {
        s_is_next_purchase_permitted = is_permitted;
    }

    internal static bool consume_purchase_permit()
    {
        bool is_permitted = s_is_next_purchase_permitted;
        s_is_next_purchase_permitted = false;
        return is_permitted;
    }

    private void load_offers()
    {
        if (m_offers != null)
            return;

        m_offers = new Dictionary<string, IAPOffer>();

        string path = Path.Combine(AppContext.BaseDirectory, "Services", OFFERS_FILE);
        if (!File.Exists(path))
        {
            Debug.LogWarning("IAPManager: no store catalogue at " + path);
            return;
        }

        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
        {
            foreach (JsonElement element in document.RootElement.GetProperty("offers").EnumerateArray())
            {
                Dictionary<string, int> consumables = new Dictionary<string, int>();
                foreach (JsonProperty consumable in element.GetProperty("consumables").EnumerateObject())
                    consumables[consumable.Name] = consumable.Value.GetInt32();

                List<string> entitlements = new List<string>();
                foreach (JsonElement entitlement in element.GetProperty("entitlements").EnumerateArray())
                    entitlements.Add(entitlement.GetString());

                string offer_id = element.GetProperty("id").GetString();
                m_offers[offer_id] = new IAPOffer(offer_id,
                                                  element.GetProperty("name").GetString(),
                                                  element.GetProperty("price").GetString(),
                                                  element.GetProperty("usd_price").GetString(),
                                                  consumables,
                                                  entitlements);
            }
        }
    }

    #endregion
}
