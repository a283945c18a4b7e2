// Stand-in for the mediation SDK's internal-interstitial adapter: each placement has a waterfall of
// internal interstitial names; the game registers a show function per name, and the first one in the
// waterfall that shows answers the request.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class InternalInterstitialAdapter
{
    #region Constants

    public const string PROVIDER = "InternalInterstitial";

    private const string PLACEMENT_SUFFIX_EXTERNAL_INTERNAL = "_External_Internal";
    private const string PLACEMENT_SUFFIX_INTERNAL_ONLY = "_Internal";

    #endregion

    #region Members

    private static Dictionary<string, string[]> s_waterfalls = new Dictionary<string, string[]>();
    private static Dictionary<string, Func<string, bool>> s_interstitials = new Dictionary<string, Func<string, bool>>();

    #endregion

    #region Methods

    public static void add_placement(string placement, string[] waterfall)
    {
        s_waterfalls[placement] = waterfall;
    }

    /// <summary>
    /// The show function gets the placement alias and returns true when it showed its interstitial.
    /// </summary>
    public static void register(string name, Func<string, bool> show)
    {
        s_interstitials[name] = show;
    }

    /// <summary>
    /// Returns the provider name of the interstitial that showed, or null when none in the waterfall
    /// could show.
    /// </summary>
    public static string show(string placement_alias)
    {
        string[] waterfall;
        if (!s_waterfalls.TryGetValue(get_placement(placement_alias), out waterfall))
            return null;

        for (int i = 0; i < waterfall.Length; i++)
        {
            string name = waterfall[i].Trim();
            Func<string, bool> show_interstitial;
            if (s_interstitials.TryGetValue(name, out show_interstitial) && show_interstitial(placement_alias))
                return name.StartsWith(PROVIDER) ? name : PROVIDER + name;
        }

        Debug.Log("InternalInterstitialAdapter: nothing to show for " + placement_alias);
        return null;
    }

    private static string get_placement(string placement_alias)
    {
        if (placement_alias.EndsWith(PLACEMENT_SUFFIX_EXTERNAL_INTERNAL))
            return placement_alias.Substring(0, placement_alias.Length - PLACEMENT_SUFFIX_EXTERNAL_INTERNAL.Length);
        if (placement_alias.EndsWith(PLACEMENT_SUFFIX_INTERNAL_ONLY))
            return placement_alias.Substring(0, placement_alias.Length - PLACEMENT_SUFFIX_INTERNAL_ONLY.Length);

        return placement_alias;
    }

    #endregion
}
