/*
 * Tracks rewarded-video use against a daily limit and banks offer-wall rewards per provider until
 * they are applied. setup subscribes to AdSystem events, copies values from older save keys,
 * reloads the banked lists from save and requests a video. The reward-granted listener either
 * counts a video or appends an offer-wall amount, which is saved as a colon-separated string.
 * apply_offer_wall_points later turns a list into player resources and clears it. Every ad event
 * also asks cache_incentivized to prepare the next video.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

public static class IncentivizeManager
{
    private const string SAVE_KEY_IRON_SOURCE = "IncentivizeManager::IronSourceOfferWallRewards";
    private const string SAVE_KEY_NUM_VIDEOS = "IncentivizeManager::NumVideos";
    private const string SAVE_KEY_TAPJOY = "IncentivizeManager::OfferWallRewards";
    private const string SAVE_KEY_TIME_OFFER_WALL = "IncentivizeManager::LastOfferWallTime";
    private const string SAVE_KEY_TIME_VIDEO = "IncentivizeManager::LastVideoTime";
    private const string SAVE_KEY_TIME_VIDEO_RESET = "IncentivizeManager::TimeVideoReset";

    private const char SEPARATOR = ':';

    /// <summary>
    /// Starts as Invalid; nothing here changes it.
    /// </summary>
    public static IncentType LastIncentType = IncentType.Invalid;

    /// <summary>
    /// The Tapjoy list holds premium-currency amounts and the ironSource list holds crate-key
    /// amounts, one entry per reward, in save order.
    /// </summary>
    private static List<double> s_points_tapjoy = new List<double>(4);
    private static List<double> s_points_iron_source = new List<double>(4);

    /// <summary>
    /// Time of the last cache request, used to throttle cache_incentivized; starting at 0 lets the
    /// first request through.
    /// </summary>
    private static double s_time_video_cache = 0;

    /// <summary>
    /// The getter has a side effect: once the stored reset time has passed, it zeroes the count and
    /// moves the reset to Main.Midnight. Example: with a limit of 5 and 5 watched, it returns false
    /// until that reset passes.
    /// </summary>
    public static bool IsVideoAvailable
    {
        get
        {
            if (TimeVideoReset < Main.CurrentTime)
            {
                NumVideosWatched = 0;
                TimeVideoReset = Main.Midnight;
            }

            return NetworkStateManager.isConnected
                && NumVideosWatched < ABVariables.VIDEO_GLOBAL_LIMIT.Value;
        }
    }

    public static int NumVideosWatched
    {
        get { return SaveSystem.get_int(SAVE_KEY_NUM_VIDEOS); }
        private set { SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS, value); }
    }

    public static double TimeOfferWall
    {
        get { return SaveSystem.get_double(SAVE_KEY_TIME_OFFER_WALL); }
        private set { SaveSystem.set_double(SAVE_KEY_TIME_OFFER_WALL, value); }
    }

    public static double TimeVideo
    {
        get { return SaveSystem.get_double(SAVE_KEY_TIME_VIDEO); }
        private set { SaveSystem.set_double(SAVE_KEY_TIME_VIDEO, value); }
    }

    public static double TimeVideoReset
    {
        get { return SaveSystem.get_double(SAVE_KEY_TIME_VIDEO_RESET); }
        private set { SaveSystem.set_double(SAVE_KEY_TIME_VIDEO_RESET, value); }
    }

    /// <summary>
    /// The keys are patched before loading so values saved under the old keys are read in.
    /// </summary>
    public static void setup()
    {
        add_listeners();
        patch();

        load_offer_wall_points(s_points_tapjoy, SAVE_KEY_TAPJOY);
        load_offer_wall_points(s_points_iron_source, SAVE_KEY_IRON_SOURCE);

        cache_incentivized();
    }

    /// <summary>
    /// Only Debug and Tutorial sources are accepted, and only for premium currency or crate keys;
    /// all other deltas are dropped.
    /// </summary>
    public static void add_offer_wall_points(PlayerResourceDelta player_resource, PlayerResourceSource source)
    {
        if (player_resource == null)
            return;
        if (source != PlayerResourceSource.Debug && source != PlayerResourceSource.Tutorial)
            return;
        if (player_resource.PlayerResourceType != PlayerResourceType.CurrencyPremium
            && player_resource.PlayerResourceType != PlayerResourceType.CrateKey)
            return;

        // Crate keys are banked in the ironSource list, premium currency in the Tapjoy list.
        add_offer_wall_points(player_resource.Amount,
            player_resource.PlayerResourceType == PlayerResourceType.CrateKey
            ? PlayerResourceSource.IronSource
            : PlayerResourceSource.Tapjoy);
    }

    /// <summary>
    /// Any source other than IronSource applies the Tapjoy list as premium currency. The list is
    /// cleared and its key deleted afterwards, so each banked amount is granted once.
    /// </summary>
    public static void apply_offer_wall_points(PlayerResourceSource source)
    {
        PlayerResourceType resource_type =
            source == PlayerResourceSource.IronSource
            ? PlayerResourceType.CrateKey
            : PlayerResourceType.CurrencyPremium;

        var list = source == PlayerResourceSource.IronSource
            ? s_points_iron_source
            : s_points_tapjoy;

        string key = source == PlayerResourceSource.IronSource
            ? SAVE_KEY_IRON_SOURCE
            : SAVE_KEY_TAPJOY;

        // Each banked amount is granted as a separate add, tagged with the caller's source.
        for (int i = 0; i < list.Count; i++)
            PlayerResourceManager.add_amount(resource_type, list[i], source);

        list.Clear();
        SaveSystem.delete_key(key);
    }

    public static void cache_incentivized()
    {
        // Requests a cache only when caching is enabled, the device is online, the ad system is
        // ready and no default video is cached already.
        if (!ABVariables.VIDEO_CACHING_ENABLED.Value
            || !NetworkStateManager.isConnected
            || !AdSystem.IsInitialized)
            return;

        if (AdSystem.has_cached_incentivized("default_video"))
            return;

        // At most one request per 10 of Main.CurrentTime; the timestamp moves only when a request
        // goes out.
        if (Main.CurrentTime - s_time_video_cache < 10d)
            return;

        s_time_video_cache = Main.CurrentTime;

        AdSystem.cache_incentivized("default_video");
    }

    /// <summary>
    /// Sums the banked amounts, for example [50, 25] gives 75; other incentive types give 0.
    /// </summary>
    public static double get_points(IncentType incent_type)
    {
        if (incent_type != IncentType.IronSource && incent_type != IncentType.Tapjoy)
            return 0d;

        var list = incent_type == IncentType.Tapjoy ? s_points_tapjoy : s_points_iron_source;

        double points = 0d;
        for (int i = 0; i < list.Count; i++)
            points += list[i];

        return points;
    }

    public static bool has_points(IncentType incent_type)
    {
        if (incent_type != IncentType.IronSource && incent_type != IncentType.Tapjoy)
            return false;

        return get_points(incent_type) > 0d;
    }

    /// <summary>
    /// Calls are compiled in only when DEBUG or UNITY_EDITOR is defined. This empties the chosen
    /// list and its save key.
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void debug_reset_offer_wall_points(double amount, PlayerResourceSource source)
    {
        List<double> list = s_points_tapjoy;
        string key = SAVE_KEY_TAPJOY;
        if (source == PlayerResourceSource.IronSource)
        {
            list = s_points_iron_source;
            key = SAVE_KEY_IRON_SOURCE;
        }

        list.Clear();
        SaveSystem.delete_key(key);
    }

    private static void add_listeners()
    {
        AdSystem.OnIncentivizedFailedEvent += on_incentivized_display_failed_listener;
        AdSystem.OnIncentivizedDismissedEvent += on_incentivized_dismissed_listener;
        AdSystem.OnRewardGrantedEvent += on_incentivized_reward_granted_listener;
        AdSystem.OnRewardFailedToGrantEvent += on_incentivized_reward_failed_listener;
    }

    /// <summary>
    /// Non-positive amounts are ignored. The whole list is rewritten on each add, so the list [10]
    /// plus 5 is saved as "10:5".
    /// </summary>
    private static void add_offer_wall_points(double amount, PlayerResourceSource source)
    {
        if (amount <= 0)
            return;

        string key = SAVE_KEY_TAPJOY;
        var list = s_points_tapjoy;
        if (source == PlayerResourceSource.IronSource)
        {
            list = s_points_iron_source;
            key = SAVE_KEY_IRON_SOURCE;
        }

        list.Add(amount);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            if (sb.Length > 0)
                sb.Append(SEPARATOR);
            sb.Append(list[i].ToString());
        }

        SaveSystem.set_string(key, sb.ToString());
        // Records when an offer-wall reward was last banked, for notices.
        NoticeManager.LastOfferWallDate = System.DateTime.UtcNow;
    }

    /// <summary>
    /// Pieces that do not parse are skipped, so an empty stored string yields an empty list.
    /// </summary>
    private static void load_offer_wall_points(List<double> list, string save_key)
    {
        list.Clear();

        string points = SaveSystem.get_string(save_key);
        string[] split = points.Split(SEPARATOR);
        double num = 0d;

        for (int i = 0; i < split.Length; i++)
            if (double.TryParse(split[i], out num))
                list.Add(num);
    }

    /// <summary>
    /// Each call maps a key with the PlayerResourceManager prefix to this class's key using
    /// CopyOld.
    /// </summary>
    private static void patch()
    {
        SaveSystem.patch_string("PlayerResourceManager::IronSourceOfferWallRewards",
            SAVE_KEY_IRON_SOURCE, SavePatchType.CopyOld);
        SaveSystem.patch_string("PlayerResourceManager::LastOfferWallTime",
            SAVE_KEY_TIME_OFFER_WALL, SavePatchType.CopyOld);
        SaveSystem.patch_string("PlayerResourceManager::LastVideoTime",
            SAVE_KEY_TIME_VIDEO, SavePatchType.CopyOld);
        SaveSystem.patch_string("PlayerResourceManager::OfferWallRewards",
            SAVE_KEY_TAPJOY, SavePatchType.CopyOld);
    }

    /// <summary>
    /// Dismissal, display failure and reward failure all just request the next video.
    /// </summary>
    private static void on_incentivized_dismissed_listener(string placement_alias, string placement_id)
    {
        cache_incentivized();
    }

    private static void on_incentivized_display_failed_listener(string placement_alias, string placement_id)
    {
        cache_incentivized();
    }

    private static void on_incentivized_reward_failed_listener(ref RewardInfo info)
    {
        cache_incentivized();
    }

    private static void on_incentivized_reward_granted_listener(ref RewardInfo info)
    {
        cache_incentivized();

        // Zero rewards are ignored after the cache request has already been made.
        if (info.m_reward_amount == 0)
            return;

        // Non-offer-wall rewards count as videos toward the daily limit and update TimeVideo.
        if (!info.m_is_offerwall)
        {
            TimeVideo = Main.CurrentTime;
            NumVideosWatched++;
        }
        else
        {
            PlayerResourceSource source = PlayerResourceSource.Invalid;
            // The provider is matched by substring of its name; Tapjoy is checked first and any
            // other provider's reward is dropped.
            if (info.m_provider_name.Contains("Tapjoy"))
                source = PlayerResourceSource.Tapjoy;
            else if (info.m_provider_name.Contains("IronSource"))
                source = PlayerResourceSource.IronSource;

            if (source == PlayerResourceSource.Invalid)
                return;

            TimeOfferWall = Main.CurrentTime;
            add_offer_wall_points(info.m_reward_amount, source);
        }
    }
}
