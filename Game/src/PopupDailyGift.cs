/*
 * A pending flag lets show_if_pending open the daily gift once no other popup or tutorial is
 * active. On show, the popup picks a gift: a configured first reward if the player has never
 * collected one, otherwise a weighted random entry from m_gifts. It grants the gift and records
 * the reward at once, then shows a chest. After a delay it swaps in the gift display with a tween
 * and resource flyoffs. Input stays off from the start of the reveal until the tween and flyoffs
 * end.
 */
using UnityEngine;
using System;

public class PopupDailyGift : PopupBase
{
    /// <summary>
    /// Cleared only after show_if_pending has asked PopupManager to show the popup.
    /// </summary>
    public static bool Pending { get; set; }

    #region Fields
    [SerializeField] private UILabel        m_label                 = null;
    [SerializeField] private GameObject     m_display_chest         = null;
    [SerializeField] private GameObject     m_display_gift          = null;
    [SerializeField] private UITweener      m_tween_gift_reveal     = null;
    /// <summary>
    /// Wait before reveal_gift swaps the chest for the gift display.
    /// </summary>
    [SerializeField] private float          m_delay_reveal          = 0.0f;
    /// <summary>
    /// Gift table used both by the weighted random pick and by the first-gift lookup; each entry's
    /// Display is the object turned on for that gift.
    /// </summary>
    [SerializeField] private Gift[]         m_gifts                 = null;
    #endregion

    #region Helpers
    public static bool show_if_pending()
    {
        // Returns false and leaves Pending set when blocked, so a later call can still show the
        // gift.
        if (!Pending || PopupManager.is_any_active() || TutorialManager.is_any_active())
        {
            return false;
        }

        PopupManager.show<PopupDailyGift>(UIShowSource.Untracked);
        Pending = false;

        return true;
    }
    #endregion Helpers

    #region Click Events
    public void on_collect_click()
    {
        dismiss();
    }
    #endregion

    #region PopupBase
    protected override void on_show_start()
    {
        base.on_show_start();

        Gift gift = fetch_gift();
        // With no gift, the popup dismisses itself before anything is granted or recorded.
        if (gift == null)
        {
            dismiss();
            return;
        }

        // Reveal the chest first
        disable_input(this);
        NGUITools.SetActive(m_display_chest, true);
        NGUITools.SetActive(m_display_gift, false);
        // Only the display belonging to the picked gift stays active; all other gift displays are
        // hidden.
        Array.ForEach(m_gifts, x => NGUITools.SetActive(x.Display, x.Display == gift.Display));

        // Add the currency to the player
        PlayerResourceManager.add_amount(gift.PlayerResources.PlayerResourceType, gift.PlayerResources.ChangeAmount, PlayerResourceSource.DailyGift);

        // The reward is recorded with the tier for the current run of consecutive days.
        DailyGiftManager.on_reward_collected(new RewardPlayerResource(gift.PlayerResources.PlayerResourceType, gift.PlayerResources.ChangeAmount, RewardSouce.DailyGift, DailyGiftManager.get_tier_type(DailyGiftManager.ConsecutiveDays)));

        string gift_text;
        // An amount of exactly 1 uses singular wording with the display name; any other amount is
        // worded through build_string.
        if (gift.PlayerResources.ChangeAmount == 1)
        {
            gift_text = string.Format("You won a {0}!", StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE[gift.PlayerResources.PlayerResourceType]);
        }
        else
        {
            gift_text = string.Format("You won {0}!", StringDefinitions.build_string(gift.PlayerResources));
        }
        m_label.text = gift_text;

        GameHelper.wait_to_call(this, () => reveal_gift(gift), m_delay_reveal);
    }
    #endregion

    #region Reveal
    private void reveal_gift(Gift gift)
    {
        NGUITools.SetActive(m_display_chest, false);
        NGUITools.SetActive(m_display_gift, true);

        UIHelper.play_tween(m_tween_gift_reveal, true, true);

        float delay = UIHelper.get_duration(m_tween_gift_reveal);
        // The flyoff count is the amount cut to an int, and the time the flyoffs return is added
        // so input comes back only after they finish.
        delay += FlyoffManager.show_popup_resource_flyoffs(this, gift.PlayerResources.PlayerResourceType, (int)gift.PlayerResources.ChangeAmount, delay);

        GameHelper.wait_to_call(this, () => enable_input(this), delay);
    }
    #endregion Reveal

    #region Data
    private enum GiftType
    {
        Invalid = -1,
        CurrencyPremium01,
        CurrencyPremium03,
        CurrencyPremium05,
    }

    [Serializable]
    private class Gift : IWeightedObject
    {
        public Gift(GiftType gift_type, PlayerResourceChangeData player_resources, GameObject display)
        {
            m_gift_type = gift_type;
            m_player_resources = player_resources;
            m_display = display;
        }

        public GiftType GiftType { get { return m_gift_type; } }
        public PlayerResourceChangeData PlayerResources { get { return m_player_resources; } }
        public GameObject Display { get { return m_display; } }

        #region IWeightedObject
        /// <summary>
        /// Each known type reads its weight from an AB variable; Invalid and any other type weigh
        /// 0.
        /// </summary>
        public int Weight
        {
            get
            {
                switch (m_gift_type)
                {
                    case GiftType.CurrencyPremium01: return ABVariables.DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_01.Value;
                    case GiftType.CurrencyPremium03: return ABVariables.DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_03.Value;
                    case GiftType.CurrencyPremium05: return ABVariables.DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_05.Value;
                    default: return 0;
                }
            }
        }
        #endregion IWeightedObject

        #region Fields
        [SerializeField] private GameObject m_display = null;
        [SerializeField] private PlayerResourceChangeData m_player_resources;
        [SerializeField] private GiftType m_gift_type = GiftType.Invalid;
        #endregion
    }

    private Gift fetch_gift()
    {
        Gift gift = null;
        // The first-gift path is tried only before any daily gift has been collected, and a null
        // result falls back to the weighted pick.
        if (Statistics.NumDailyGiftCollected == 0)
        {
            gift = fetch_first_gift();
        }

        if (gift == null)
        {
            gift = WeightedObjectHelper.get_random_weighted_entry(m_gifts);
        }
        return gift;
    }
    private Gift fetch_first_gift()
    {
        // Expects at least two space-separated tokens, an integer amount and then a resource name;
        // any further tokens are ignored, and fewer tokens or a bad amount or name return null.
        string[] initial_data = ABVariables.DAILY_GIFT_FIRST_REWARD.Value.Split(new char[] { ' ' });

        if (initial_data.Length < 2) { return null; }

        int r = 0;
        if (!int.TryParse(initial_data[0], out r))
        {
            return null;
        }

        PlayerResourceType resource_type = PlayerResourceManager.get_player_resource_type(initial_data[1]);
        if (resource_type == PlayerResourceType.Invalid)
        {
            return null;
        }

        Gift gift = null;
        // Premium amounts choose a display tier: 5 or more uses the 05 entry, 3 or 4 the 03 entry,
        // and anything lower the 01 entry.
        if (resource_type == PlayerResourceType.CurrencyPremium)
        {
            if (r >= 5)
            {
                gift = Array.Find(m_gifts, x => x.GiftType == GiftType.CurrencyPremium05);
            }
            else if (r >= 3)
            {
                gift = Array.Find(m_gifts, x => x.GiftType == GiftType.CurrencyPremium03);
            }
            else
            {
                gift = Array.Find(m_gifts, x => x.GiftType == GiftType.CurrencyPremium01);
            }
        }
        else
        {
            // Other resource types take the first table entry of the same resource type.
            gift = Array.Find(m_gifts, x => x.PlayerResources.PlayerResourceType == resource_type);
        }

        if (gift == null)
        {
            return null;
        }

        // A new Gift is built that reuses the matched entry's type and display but carries the
        // parsed amount, so r of 4 gets the 03 display yet grants 4.
        return new Gift(gift.GiftType, new PlayerResourceChangeData(resource_type, r), gift.Display);
    }
    #endregion Data
}
