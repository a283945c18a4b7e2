// Stand-in for the ad-mediation SDK (interstitials, banners, rewarded videos, offer walls): every ad is
// ready at once, and showing one completes at once with the events a finished ad raises, the app paused
// and resumed meanwhile as a device does while another view plays.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Placement aliases ending in _Internal but not _External_Internal go to
/// InternalInterstitialAdapter, and a null answer from it raises the failed event. All other
/// aliases count as PROVIDER_EXTERNAL. Only when the provider is PROVIDER_EXTERNAL is
/// Engine.pause(true) then Engine.pause(false) called, between the displayed and dismissed events.
/// A rewarded video clears its cached flag and grants VIDEO_REWARD_AMOUNT before it is dismissed.
/// </summary>
public enum AdSystemBannerPosition
{
    Top,
    Bottom,
}

public struct RewardInfo
{
    public string m_provider_name;
    public string m_placement_alias;
    public string m_placement_id;
    public bool m_is_offerwall;
    public int m_reward_amount;
    public string m_reward_name;
    public string m_reward_currency;

    public RewardInfo(string provider_name, string placement_alias, string placement_id, bool is_offerwall, int reward_amount, string reward_name, string reward_currency)
    {
        m_provider_name = provider_name;
        m_placement_alias = placement_alias;
        m_placement_id = placement_id;
        m_is_offerwall = is_offerwall;
        m_reward_amount = reward_amount;
        m_reward_name = reward_name;
        m_reward_currency = reward_currency;
    }
}

public static class AdSystem
{
    #region Constants

    public const string PROVIDER_EXTERNAL = "AdSystem";
    public const int VIDEO_REWARD_AMOUNT = 1;

    private const string PLACEMENT_SUFFIX_EXTERNAL_INTERNAL = "_External_Internal";
    private const string PLACEMENT_SUFFIX_INTERNAL_ONLY = "_Internal";

    #endregion

    #region Members

    private static AdSystemBannerPosition s_banner_position = AdSystemBannerPosition.Bottom;
    private static HashSet<string> s_cached_incentivized = new HashSet<string>();

    #endregion

    #region Events

    public delegate void RewardInfoHandler(ref RewardInfo info);

    public static event Action<string, string> OnIncentivizedDismissedEvent;
    public static event Action<string, string> OnIncentivizedFailedEvent;
    public static event Action<string, string> OnInterstitialDismissedEvent;
    public static event Action<string, string> OnInterstitialDisplayedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string, string> OnInterstitialLoadedEvent;
    public static event Action OnInterstitialQuitCancelledEvent;
    public static event RewardInfoHandler OnRewardFailedToGrantEvent;
    public static event RewardInfoHandler OnRewardGrantedEvent;

    #endregion

    #region Properties

    public static bool IsInitialized { get { return true; } }

    public static AdSystemBannerPosition banner_position { set { s_banner_position = value; } }

    public static AdSystemBannerPosition BannerPosition { get { return s_banner_position; } }

    public static bool BannerVisible { get; private set; }

    public static string quit_interstitial_placement { get; set; }

    #endregion

    #region Banners

    public static void enable_banner(string placement_alias)
    {
        Debug.Log("AdSystem: banner enabled for " + placement_alias + " at " + s_banner_position);
    }

    public static void show_banner()
    {
        BannerVisible = true;
    }

    public static void hide_banner()
    {
        BannerVisible = false;
    }

    #endregion

    #region Interstitials

    /// <summary>
    /// The loaded event fires at once and true comes back for any alias, null included.
    /// </summary>
    public static bool cache_interstitial(string placement_alias)
    {
        if (OnInterstitialLoadedEvent != null)
            OnInterstitialLoadedEvent(get_interstitial_provider(placement_alias), placement_alias);

        return true;
    }

    /// <summary>
    /// Always false, because show_interstitial raises the dismissal before it returns.
    /// </summary>
    public static bool is_interstitial_active()
    {
        return false;
    }

    public static void show_interstitial(string placement_alias)
    {
        string provider = get_interstitial_provider(placement_alias);
        if (provider != PROVIDER_EXTERNAL)
        {
            provider = InternalInterstitialAdapter.show(placement_alias);
            if (provider == null)
            {
                if (OnInterstitialFailedEvent != null)
                    OnInterstitialFailedEvent(InternalInterstitialAdapter.PROVIDER, placement_alias);
                return;
            }
        }

        Debug.Log("AdSystem: interstitial " + placement_alias + " shown by " + provider);

        if (OnInterstitialDisplayedEvent != null)
            OnInterstitialDisplayedEvent(provider, placement_alias);

        if (provider == PROVIDER_EXTERNAL)
            play_in_background();

        if (OnInterstitialDismissedEvent != null)
            OnInterstitialDismissedEvent(provider, placement_alias);
    }

    /// <summary>
    /// The quit interstitial plays through, then the application quits; nothing here cancels it, so
    /// OnInterstitialQuitCancelledEvent stays silent.
    /// </summary>
    public static void quit_game()
    {
        if (!string.IsNullOrEmpty(quit_interstitial_placement))
            show_interstitial(quit_interstitial_placement);

        Application.Quit();
    }

    private static string get_interstitial_provider(string placement_alias)
    {
        if (placement_alias != null && placement_alias.EndsWith(PLACEMENT_SUFFIX_INTERNAL_ONLY) && !placement_alias.EndsWith(PLACEMENT_SUFFIX_EXTERNAL_INTERNAL))
            return InternalInterstitialAdapter.PROVIDER;

        return PROVIDER_EXTERNAL;
    }

    /// <summary>
    /// An ad or offer wall plays in a view of its own: the app goes to the background and comes
    /// back when it ends.
    /// </summary>
    internal static void play_in_background()
    {
        Engine.pause(true);
        Engine.pause(false);
    }

    #endregion

    #region Rewarded Videos

    public static void cache_incentivized(string placement_alias)
    {
        s_cached_incentivized.Add(placement_alias);
    }

    public static bool has_cached_incentivized(string placement_alias)
    {
        return s_cached_incentivized.Contains(placement_alias);
    }

    /// <summary>
    /// The video plays to its end (the app in the background meanwhile): the reward is granted,
    /// then the video is dismissed.
    /// </summary>
    public static void show_incentivized(string placement_alias)
    {
        s_cached_incentivized.Remove(placement_alias);
        Debug.Log("AdSystem: rewarded video " + placement_alias + " watched");
        play_in_background();

        RewardInfo info = new RewardInfo(PROVIDER_EXTERNAL, placement_alias, placement_alias, false, VIDEO_REWARD_AMOUNT, null, null);
        if (OnRewardGrantedEvent != null)
            OnRewardGrantedEvent(ref info);

        if (OnIncentivizedDismissedEvent != null)
            OnIncentivizedDismissedEvent(placement_alias, placement_alias);
    }

    #endregion

    #region Offer Walls

    public static void show_offer_wall(string placement_alias)
    {
        Debug.Log("AdSystem: offer wall " + placement_alias + " shown");
        play_in_background();
    }

    /// <summary>
    /// Test hook: the offer wall reports points the player earned from an offer.
    /// </summary>
    public static void debug_add_offer_wall_points(string provider_name, int amount)
    {
        RewardInfo info = new RewardInfo(provider_name, null, null, true, amount, null, null);
        if (OnRewardGrantedEvent != null)
            OnRewardGrantedEvent(ref info);
    }

    #endregion
}
