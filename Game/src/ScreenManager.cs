/*
 * Keeps a type-keyed cache of screen instances and a stack of shown screens, where the last
 * element is the top, and drives loading, showing and backing out of UI screens. A show request
 * either shows a cached instance at once or starts one instantiation coroutine, which may run a
 * single shared resource-request coroutine; the two coroutine handles double as locks that make
 * further show calls return without effect. Screens join the stack through the show callback
 * registered in setup and leave it through the dismiss event, and those hooks also tombstone or
 * re-show the screen below and toggle the main camera. setup must run before any show, since it
 * registers those hooks and the listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScreenManager : MonoBehaviourSingleton<ScreenManager>
{
    /// <summary>
    /// Types listed here get the full transition screen with a localized title while loading; other
    /// types get the faded loading background instead.
    /// </summary>
    private static Dictionary<Type, string> TITLE_LOCALIZATION_KEY = new Dictionary<Type, string>
    {
        { typeof(ScreenFestivalObjectives), "TITLE_FESTIVAL_CONCLUDING" },
        { typeof(ScreenGoldEmpire),         "TITLE_GOLD_EMPIRE" },
        { typeof(ScreenShop),               "TITLE_SHOP" }
    };

    [SerializeField] private Transform m_screens_root;
    [SerializeField] private ScreenMap m_screen_map;
    [SerializeField] private ScreenTransition m_screen_transition;

    public static bool IsAsyncForced { get; set; }
    public static bool IsTransitionEnabled { get; set; }
    /// <summary>
    /// True while either coroutine handle is set; show calls made during that time are dropped
    /// rather than queued.
    /// </summary>
    public static bool IsInstantiating { get { return s_coroutine_instantiate != null || s_coroutine_request != null; } }
    public static bool IsTransitionActive { get { return MonoBehaviourSingleton<ScreenManager>.Data.m_screen_transition != null && MonoBehaviourSingleton<ScreenManager>.Data.m_screen_transition.gameObject.activeSelf; } }

    /// <summary>
    /// Instances created so far, keyed by exact screen type; an entry stays cached after its screen
    /// is dismissed.
    /// </summary>
    private static Dictionary<Type, ScreenBase> s_screens = new Dictionary<Type, ScreenBase>();
    /// <summary>
    /// Screens in show order, index 0 at the bottom; the last entry is the one receiving input.
    /// </summary>
    private static List<ScreenBase> s_screen_stack = new List<ScreenBase>();
    private static Coroutine s_coroutine_instantiate = null;
    private static Coroutine s_coroutine_request = null;

    /// <summary>
    /// Registers on_screen_show_start so that every shown screen is pushed onto the stack. The
    /// serialized map screen is parented and cached up front, so showing it never loads a prefab;
    /// the transition screen is only parented.
    /// </summary>
    public static void setup()
    {
        add_listeners();

        ScreenManager.IsAsyncForced = false;
        ScreenManager.IsTransitionEnabled = true;
        ScreenBase.register_on_show(on_screen_show_start);

        ScreenMap screen_map = ScreenManager.Data.m_screen_map;
        if (screen_map != null)
        {
            GameHelper.add_child_to_parent(screen_map.transform, ScreenManager.Data.m_screens_root);
            ScreenManager.s_screens[typeof(ScreenMap)] = screen_map;
        }

        ScreenTransition screen_transition = ScreenManager.Data.m_screen_transition;
        if (screen_transition != null)
        {
            GameHelper.add_child_to_parent(screen_transition.transform, ScreenManager.Data.m_screens_root);
        }
    }

    /// <summary>
    /// Scans from the bottom, so the lowest showing screen assignable to T wins, subclasses
    /// included.
    /// </summary>
    public static T get<T>() where T : ScreenBase
    {        
        for (int i = 0, screen_count = s_screen_stack.Count; i < screen_count; ++i)
        {
            T screen = s_screen_stack[i] as T;
            if (screen != null && screen.IsShowing)
            {
                return screen;
            }
        }

        return null;
    }

    /// <summary>
    /// Does nothing when no screen assignable to T is on the stack, so on_complete is not called in
    /// that case.
    /// </summary>
    public static void go_back_to<T>(Action on_complete = null) where T : ScreenBase
    {
        if (!is_on_stack<T>())
        {
            return;
        }

        start_coroutine(go_back_coroutine<T>(on_complete));
    }

    /// <summary>
    /// Matches the exact runtime type, unlike is_active&lt;T&gt;, which also accepts subclasses of
    /// T.
    /// </summary>
    public static bool is_active(Type type)
    {
        for (int i = 0, screen_count = s_screen_stack.Count; i < screen_count; ++i)
        {
            ScreenBase screen = s_screen_stack[i];
            if (screen != null && screen.IsShowing && screen.GetType() == type)
            {
                return true;
            }
        }

        return false;
    }

    public static bool is_active<T>() where T : ScreenBase
    {
        for (int i = 0, screen_count = s_screen_stack.Count; i < screen_count; ++i)
        {
            T screen = s_screen_stack[i] as T;
            if (screen != null && screen.IsShowing)
            {
                return true;
            }
        }

        return false;
    }

    public static bool is_any_active()
    {
        for (int i = 0, screen_count = s_screen_stack.Count; i < screen_count; ++i)
        {
            if (s_screen_stack[i].IsShowing)
            {
                return true;
            }
        }

        return is_active<ScreenBase>();
    }

    public static bool is_currency_soft_requested()
    {
        // A null top screen reports no request.
        ScreenBase screen = s_screen_stack.last();
        if (screen == null)
        {
            return (false);
        }

        if (!screen.PullCurrencySoft)
        {
            return (false);
        }

        return (screen.PullCurrencySoft);
    }

    public static bool is_currency_premium_requested()
    {
        ScreenBase screen = s_screen_stack.last();
        if (screen == null)
        {
            return (false);
        }

        if (!screen.PullCurrencyPremium)
        {
            return (false);
        }

        return (screen.PullCurrencyPremium);
    }

    /// <summary>
    /// Means only that an instance exists in the cache, not that it is showing or on the stack.
    /// </summary>
    public static bool is_instantiated<T>() where T : ScreenBase
    {
        return s_screens.ContainsKey(typeof(T));
    }

    public static bool is_on_stack<T>() where T : ScreenBase
    {
        for (int i = 0; i < s_screen_stack.Count; ++i)
        {
            T screen = s_screen_stack[i] as T;
            if (screen != null)
            {
                return true;
            }
        }

        return false;
    }

    public static bool navigate_backwards()
    {
        if (s_screen_stack.Count > 0)
        {
            // The top screen decides; a false result means it declined or could not go back.
            return s_screen_stack[s_screen_stack.Count - 1].navigate_backwards();
        }

        return false;
    }

    public static void show<T>(params object[] args) where T : ScreenBase
    {
        if (ScreenManager.IsInstantiating)
        {
            return;
        }

        // A cached instance is shown synchronously; otherwise showing is deferred until
        // instantiate_coroutine finishes, and args are captured by the callback.
        ScreenBase screen = null;
        if (s_screens.TryGetValue(typeof(T), out screen))
        {
            screen.show(args);
        }
        else
        {
            s_coroutine_instantiate = start_coroutine(instantiate_coroutine<T>(delegate (ScreenBase s)
            {
                s.show(args);
            }));
        }
    }

    /// <summary>
    /// Unlike show, never triggers loading, so an uncached screen is silently skipped.
    /// </summary>
    public static void show_if_instantiated<T>(params object[] args) where T : ScreenBase
    {
        if (ScreenManager.IsInstantiating)
        {
            return;
        }

        ScreenBase screen = null;
        if (!s_screens.TryGetValue(typeof(T), out screen))
        {
            return;
        }

        screen.show(args);
    }

    /// <summary>
    /// requester is passed through so the top screen can track who disabled its input; returns
    /// false only when the stack is empty.
    /// </summary>
    public static bool toggle_input_top_screen(MonoBehaviour requester, bool enable)
    {
        if (s_screen_stack.Count > 0)
        {
            ScreenBase screen = s_screen_stack.last();
            if (enable)
            {
                screen.enable_input(requester);
            }
            else
            {
                screen.disable_input(requester);
            }

            return (true);
        }

        return (false);
    }

    public static ScreenBase get_active()
    {
        // A tombstoned top screen is reported as no active screen.
        ScreenBase screen = s_screen_stack.last();
        if (screen == null || screen.IsTombstoned)
        {
            return null;
        }

        return screen;
    }

    public override void editor_validate()
    {

    }

    /// <summary>
    /// Without clearing these, stopped coroutines would leave IsInstantiating true forever and
    /// every later show call would be ignored.
    /// </summary>
    protected override void on_stop_all_coroutines()
    {
        s_coroutine_instantiate = null;
        s_coroutine_request = null;
    }

    //////////////////////
    // INSTANTIATION
    //////////////////////
    private static string get_transition_title(Type type)
    {
        // While a festival is active the objectives screen gets a prize title built from the
        // active festival's display name instead of its table entry.
        if (type == typeof(ScreenFestivalObjectives) && FestivalManager.FeatureState == FeatureState.Active)
        {
            return Localization.Format("TITLE_FESTIVAL_PRIZES", StringDefinitions.DISPLAY_NAMES_FESTIVAL[FestivalManager.ActiveFestival]);
        }

        // A type without a table entry passes a null key; instantiate_coroutine treats a null or
        // empty result as meaning no transition screen.
        string key = null;
        TITLE_LOCALIZATION_KEY.TryGetValue(type, out key);
        return Localization.Get(key);
    }

    private static ScreenBase instantiate<T>() where T : ScreenBase
    {
        ScreenBase screen = null;
        // Returns the cached instance if one exists, so calling this twice never creates a
        // duplicate.
        if (s_screens.TryGetValue(typeof(T), out screen))
        {
            return screen;
        }

        screen = UIPrefabReferences.instantiate<T>(true) as ScreenBase;
        if (screen == null)
        {
            return null;
        }

        // Only a non-null instance is parented under the screens root and cached, so a failed
        // creation can be retried later.
        GameHelper.add_child_to_parent(screen.transform, ScreenManager.Data.m_screens_root);
        s_screens[typeof(T)] = screen;
        return screen;
    }

    private static IEnumerator gacha_coroutine()
    {
        // Abort in case the advisor gacha screen is already open
        if (is_active<ScreenAdvisorGachaSpin>())
        {
            yield break;
        }

        // The activity indicator and loading background are shown while waiting for other loading
        // or a pending save to finish.
        yield return MonoBehaviourSingleton<ScreenManager>.start_coroutine(GameHelperTycoon.start_activity_indicator_coroutine());
        UIManager.enable_faded_background<ScreenManager>(FadedBackgroundType.Loading, false);

        // Polled until both are clear; show would otherwise return without effect while
        // instantiating.
        while (IsInstantiating || Main.IsWaitingForSave)
        {
            yield return UIManager.WAIT_FOR_UI_REFRESH;
        }

        UIManager.disable_faded_background<ScreenManager>(FadedBackgroundType.Loading, false);
        Handheld.StopActivityIndicator();
        show<ScreenAdvisorGachaSpin>(UIShowSource.ScreenManager);
    }
      
    private static IEnumerator go_back_coroutine<T>(Action on_complete = null) where T : ScreenBase
    {
        // Waits one frame before reading the stack. Example: stack [Map, Menu, Shop] with
        // go_back_to<Menu> asks Shop to go back, waits a frame, finds Menu on top and calls
        // on_complete.
        yield return null;

        while (s_screen_stack.Count > 0)
        {
            ScreenBase screen = s_screen_stack.last();
            // Exact type comparison: the loop stops only when a screen of exactly type T is on
            // top.
            if ((screen.GetType()) == typeof(T))
            {
                break;
            }
            else if (!screen.navigate_backwards())
            {
                // A screen that refuses to go back ends the coroutine without calling on_complete.
                yield break;
            }

            yield return null;
        }

        if (on_complete != null)
        {
            on_complete();
        }
    }

    private static IEnumerator instantiate_coroutine<T>(Action<ScreenBase> on_instantiated) where T : ScreenBase
    {
        Type type = typeof(T);
        // The title decides which loading visual is used, and it also forces asynchronous loading
        // below.
        string transition_title = get_transition_title(type);
        bool is_transition = !string.IsNullOrEmpty(transition_title);
        if (is_transition)
        {
            ScreenManager.Data.m_screen_transition.show(transition_title);
        }
        else
        {
            UIManager.enable_faded_background<ScreenManager>(FadedBackgroundType.Loading, true);
            yield return MonoBehaviourSingleton<ScreenManager>.start_coroutine(GameHelperTycoon.start_activity_indicator_coroutine());
        }

        ScreenBase screen = null;
        // Rechecked here because the screen may have been cached since show looked.
        s_screens.TryGetValue(typeof(T), out screen);

        if (screen == null)
        {
            // Only one resource-request coroutine runs at a time; a running preload is waited out
            // first.
            while (s_coroutine_request != null)
            {
                yield return null;
            }

            ResourceID resource_id = UIPrefabReferences.get_resource_id<T>();

            // Loading is made asynchronous whenever it is forced globally or a transition screen
            // is up to cover the wait.
            bool is_loaded_before_instantiate = (ScreenManager.IsAsyncForced || is_transition);
            if (is_loaded_before_instantiate)
            {
                resource_id.IsLoadedAsync = true;
            }

            if (resource_id.IsLoadedAsync)
            {
                // The request coroutine both loads and instantiates; polling its handle waits
                // until it clears it on its last line.
                s_coroutine_request = MonoBehaviourSingleton<ScreenManager>.start_coroutine(request_coroutine<T>(false));
                while (s_coroutine_request != null)
                {
                    yield return null;
                }
            }
            else
            {
                screen = instantiate<T>();
                if (screen != null)
                {
                    ResourceManager.clear_request(resource_id);
                }
            }
        }

        // Read from the cache again because the asynchronous path stores the instance there rather
        // than in the local variable.
        s_screens.TryGetValue(typeof(T), out screen);
        if (screen != null && on_instantiated != null)
        {
            on_instantiated(screen);
        }

        // Runs on every path, including failed loads, so the loading visuals are removed and the
        // lock is released.
        UIManager.disable_faded_background<ScreenManager>(FadedBackgroundType.Loading, false);
        Handheld.StopActivityIndicator();
        s_coroutine_instantiate = null;
    }

    //////////////////////
    // PRE-INSTANTIATION
    //////////////////////
    private static IEnumerator preload_coroutine()
    {        
        // Skipped entirely below player level 5.
        yield return GameHelperTycoon.WAIT_FOR_SECONDS_03;

        if (PlayerManager.Level < 5)
        {
            yield break;
        }

        // Waits until the menu exists and, during an active festival, until the launcher or
        // objectives screen exists, before preloading the shop.
        while (!ScreenManager.is_instantiated<ScreenMenu>() || (FestivalManager.FeatureState == FeatureState.Active && (!ScreenManager.is_instantiated<ScreenFestivalLauncher>() && !ScreenManager.is_instantiated<ScreenFestivalObjectives>())))
        {
            yield return GameHelperTycoon.WAIT_FOR_SECOND;
        }

        yield return MonoBehaviourSingleton<ScreenManager>.start_coroutine(preload_coroutine<ScreenShop>());
    }

    private static IEnumerator preload_coroutine<T>() where T : ScreenBase
    {
        yield return GameHelperTycoon.WAIT_FOR_SECOND;

        ScreenBase screen = null;
        // Checked again after the wait below, since a show call may have instantiated the screen
        // meanwhile.
        if (s_screens.TryGetValue(typeof(T), out screen))
        {
            yield break;
        }

        // Defers preloading while anything is instantiating, a tutorial runs or the gacha spin
        // screen is up.
        while (ScreenManager.IsInstantiating || TutorialManager.is_any_active() || is_active<ScreenAdvisorGachaSpin>())
        {
            yield return GameHelperTycoon.WAIT_FOR_SECOND;
        }

        if (s_screens.TryGetValue(typeof(T), out screen))
        {
            yield break;
        }

        while (s_coroutine_request != null)
        {
            yield return null;
        }

        // Stores the handle without waiting for it, so later show calls are ignored until the
        // preload finishes.
        s_coroutine_request = MonoBehaviourSingleton<ScreenManager>.start_coroutine(request_coroutine<T>(true));
    }

    private static IEnumerator request_coroutine<T>(bool is_preload) where T : ScreenBase
    {
        // Yields once so the caller stores the handle before the final line clears it.
        yield return null;
        if (is_preload)
        {
            yield return MonoBehaviourSingleton<ScreenManager>.start_coroutine(GameHelperTycoon.start_activity_indicator_coroutine());
        }

        ResourceID resource_id = UIPrefabReferences.get_resource_id<T>();
        // An existing request is reused, so a completed preload is picked up here by a later
        // non-preload call.
        ResourceRequest request = ResourceManager.get_request(resource_id);
        if (request == null)
        {
            request = ResourceManager.request_prefab(resource_id);
        }

        if (request != null)
        {
            while (!request.isDone)
            {
                yield return null;
            }

            // A preload only loads the prefab and leaves the request registered; a normal request
            // instantiates and, on success, clears the request.
            if (!is_preload)
            {
                ScreenBase screen = instantiate<T>();
                if (screen != null)
                {
                    ResourceManager.clear_request(resource_id);
                }
            }
        }

        if (is_preload)
        {
            Handheld.StopActivityIndicator();
        }

        // Cleared on every path, including when no request could be made, which releases the lock
        // polled by other coroutines.
        s_coroutine_request = null;
    }

    //////////////////////
    // LISTENERS
    //////////////////////
    private static void add_listeners()
    {
        GameNotificationManager.on_game_notification_processed_event += on_game_notification_processed_listener;
        PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
        ProductBase.on_product_purchased_event += on_purchased_listener;
        ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
    }

    private static void on_game_notification_processed_listener(GameNotificationBase notification)
    {
        if (notification is GameNotificationProductCouponExpiringA || notification is GameNotificationProductCouponExpiringB)
        {
            // Opens the shop with premium-currency variant One when either coupon-expiring
            // notification is processed.
            show<ScreenShop>(ProductIAPCurrencyPremium.Variant.One, UIShowSource.GameNotificaion);
        }
    }

    private static void on_player_prestige_complete_listener(bool is_reset, PlayerResourceDelta currency_prestige_delta)
    {
        // Only a reset prestige can show the prestige screen.
        if (!is_reset)
        {
            return;
        }
        // Shown when an available, active tournament matches the lineage of the prestige currency,
        // or otherwise only when exactly one Earth prestige has been recorded.
        if(TournamentManager.IsAvailable && TournamentManager.FeatureState == FeatureState.Active && KingdomManager.get_lineage_type(currency_prestige_delta.PlayerResourceType) == TournamentManager.ActiveLineage)
        {
            show<ScreenPrestige>(currency_prestige_delta, UIShowSource.ScreenManager);
        }
        else if (Statistics.get_num_prestiges(LineageType.Earth) == 1)
        {
            show<ScreenPrestige>(currency_prestige_delta, UIShowSource.ScreenManager);
        }
    }

    private static void on_purchased_listener(ProductBase product, ProductSource source)
    {
        if (!(product is ProductAdvisorGachaSpin))
        {
            return;
        }

        start_coroutine(gacha_coroutine());
    }

    private static void on_screen_dismiss_listener(ScreenBase screen)
    {
        // Screens not on the stack are ignored, but garbage collection still runs on every
        // dismiss.
        if (screen != null && s_screen_stack.Contains(screen))
        {
            s_screen_stack.Remove(screen);

            if (s_screen_stack.Count > 0)
            {
                // The new top screen is re-shown; because it is already on the stack,
                // on_screen_show_start does not push it again. Example: dismissing Prestige from
                // [Menu, Shop, Prestige] leaves [Menu, Shop] and shows Shop.
                s_screen_stack[s_screen_stack.Count - 1].show();
            }
            else
            {
                // With no screens left, the main camera is turned back on, reversing what
                // on_screen_show_start did for the first screen.
                Main.Camera.enabled = true;
            }
        }

        GC.Collect();
    }

    private static void on_screen_show_start(ScreenBase screen)
    {
        // The Contains check makes re-showing a stacked screen a no-op for the stack.
        if (screen != null && !s_screen_stack.Contains(screen))
        {
            if (s_screen_stack.Count > 0)
            {
                // The previous top screen is tombstoned rather than hidden, so get_active would
                // report null if it were still on top.
                s_screen_stack[s_screen_stack.Count - 1].tombstone();
            }
            else
            {
                Main.Camera.enabled = false;
            }

            s_screen_stack.Add(screen);
        }
    }
    //////////////////////
    // DEBUG
    //////////////////////

    [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void debug_enter_test_suite() 
    {
        // The Conditional attributes remove calls to this method from builds that define neither
        // DEBUG nor UNITY_EDITOR.
        NGUITools.SetActive(ScreenManager.Data.m_screens_root, false);
    }
    //////////////////////
    // UI REFRESH
    //////////////////////

    void OnLocalize()
    {
        // Refreshes every stacked screen from bottom to top, including those that are tombstoned.
        for (int i = 0; i < s_screen_stack.Count; ++i)
        {
            s_screen_stack[i].refresh();
        }
    }
}
