/*
 * Coordinates the game's 2D and 3D user interface from one scene object, whose serialized fields
 * the static members reach through Data. setup subscribes to game, UI and input events, picks an
 * aspect-ratio bucket from the screen size and parents the HUD pieces under the HUD root. It then
 * starts the screen, popup, tutorial and other UI managers and places the 3D camera. After that,
 * the event listeners keep banner ads, the loading overlay, HUD visibility and cached localized
 * names in step with what is showing. Faded backgrounds are counted per background type across
 * requesting objects and requesting singleton types, and their tweens run only when a group's
 * count reaches one or drops to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Static state is shared by the whole game, while per-scene references such as cameras, HUD pieces
/// and the loading and error displays are serialized on the instance and read through Data.
/// </summary>
public class UIManager : MonoBehaviourSingleton<UIManager> {
    /// <summary>
    /// Set by setup from the screen's width-to-height ratio; refresh_camera_position reads it to
    /// choose a camera position.
    /// </summary>
    public static AspectRatio AspectRatio { get; private set; }

    public static HUDBottom HUDBottom { get; private set; }
    public static HUDTop HUDTop { get; private set; }
    public static Toaster Toaster { get; private set; }

    /// <summary>
    /// scroll_to_beginning_coroutine sets this before the map scroll and polls it, and the scroll's
    /// completion callback clears it.
    /// </summary>
    public static bool IsWaitingForMap { get; set; }

    public static Camera Camera2D { get { return Data.m_camera_2D; } }
    public static Camera Camera3D { get { return Data.m_camera_3D; } }

    /// <summary>
    /// Null in release builds. Elsewhere the menu is created from its prefab on first access,
    /// parented under the editor root and then reused from s_debug_menu.
    /// </summary>
    public static DebugMenu DebugMenu {
        get {
            if (DebugManager.IsReleaseBuild) {
                return null;
            }

            if (s_debug_menu == null) {
                s_debug_menu = UIPrefabReferences.instantiate<DebugMenu>(true);
                GameHelper.add_child_to_parent(s_debug_menu.transform, Data.m_editor_root, true);
            }

            return s_debug_menu;
        }
    }

    /// <summary>
    /// Outside release builds, reading this creates the debug menu if it does not exist yet.
    /// </summary>
    public static bool IsDebugMenuOpen {
        get {
            if (DebugManager.IsReleaseBuild) {
                return false;
            }

            return DebugMenu.IsOpen;
        }
    }

    /// <summary>
    /// Reads the saved language, or an empty string when none was saved. The setter ignores any
    /// value not listed in Localization.knownLanguages, leaving both the saved and the active
    /// language unchanged. A known value is applied to Localization first and then saved.
    /// </summary>
    public static string Language {
        get { return SaveSystem.get_string(SAVE_KEY_LANGUAGE, string.Empty); }
        set {
            bool is_known = false;
            for (int i = 0; i < Localization.knownLanguages.Length; ++i) {
                if (Localization.knownLanguages[i] == value) {
                    is_known = true; break;
                }
            }

            if (!is_known) {
                return;
            }

            Localization.language = value;
            SaveSystem.set_string(SAVE_KEY_LANGUAGE, Localization.language);
        }
    }

    /// <summary>
    /// The setter always saves the value, pushes it to StringDefinitions and broadcasts
    /// on_number_format_change to the UIManager object and its children. DontRequireReceiver keeps
    /// the broadcast from raising an error when no component handles it.
    /// </summary>
    public static NumberFormat NumberFormat {
        get { return s_number_format; }
        set {
            s_number_format = value;
            SaveSystem.set_enum(SAVE_KEY_NUMBER_FORMAT, s_number_format);
            StringDefinitions.set_number_format(s_number_format);

            Data.BroadcastMessage("on_number_format_change", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The value is stored clamped to 0..60, so assigning 75 keeps 60 and assigning -3 keeps 0.
    /// </summary>
    public static int ResourceLoadCounter {
        get { return s_resource_load_counter; }
        set { s_resource_load_counter = Mathf.Clamp(value, 0, 60); }
    }

    public const int  STARTING_RENDER_QUEUE = 3000;
    public const float TIME_OUT_INTERVAL    = 5f;
    public const float TIMER_POLL_RATE      = 0.5f;
    public const float UI_REFRESH_RATE      = 0.1f;

    /// <summary>
    /// Shared WaitForSeconds instances that coroutines can yield again and again instead of
    /// allocating a new wait on each loop. WAIT_FOR_UI_REFRESH waits 0.1 s.
    /// </summary>
    public static readonly YieldInstruction WAIT_FOR_TIMER      = new WaitForSeconds(TIMER_POLL_RATE);
    public static readonly YieldInstruction WAIT_FOR_UI_REFRESH = new WaitForSeconds(UI_REFRESH_RATE);

    /// <summary>
    /// Preference keys under which Language and NumberFormat persist; changing a key leaves any
    /// value saved under the old key unread.
    /// </summary>
    private const string SAVE_KEY_LANGUAGE      = "UIManager::Language03";
    private const string SAVE_KEY_NUMBER_FORMAT = "UIManager::NumberFormat";

    /// <summary>
    /// Sort depth that get_faded_target_depth gives the 2D fade panel; in NGUI a panel with a
    /// higher depth draws above lower ones. World has no entry because it only drives the 3D fade
    /// tweens.
    /// </summary>
    private static readonly Dictionary<FadedBackgroundType, int> FADED_PANEL_DEPTH = new Dictionary<FadedBackgroundType, int>() {
        { FadedBackgroundType.Popup,    30  },
        { FadedBackgroundType.Tutorial, 50  },
        { FadedBackgroundType.Loading,  100 },
    };

    /// <summary>
    /// Fade requests made by object instances, one list per background type. A requester appears at
    /// most once per list because enable_faded_background rejects duplicates. None has no entry,
    /// and every public fade method returns before it would index with None.
    /// </summary>
    private static Dictionary<FadedBackgroundType, List<MonoBehaviour>> s_faded_requests   = new Dictionary<FadedBackgroundType, List<MonoBehaviour>>() {
        { FadedBackgroundType.Popup,    new List<MonoBehaviour>() },
        { FadedBackgroundType.World,    new List<MonoBehaviour>() },
        { FadedBackgroundType.Tutorial, new List<MonoBehaviour>() },
        { FadedBackgroundType.Loading,  new List<MonoBehaviour>() },
    };
    /// <summary>
    /// Fade requests made by singleton type through the generic overloads. They are counted
    /// together with s_faded_requests, so one type request plus one instance request for Popup give
    /// a count of two.
    /// </summary>
    private static Dictionary<FadedBackgroundType, List<Type>> s_faded_requests_t = new Dictionary<FadedBackgroundType, List<Type>>() {
        { FadedBackgroundType.Popup,    new List<Type>() },
        { FadedBackgroundType.World,    new List<Type>() },
        { FadedBackgroundType.Tutorial, new List<Type>() },
        { FadedBackgroundType.Loading,  new List<Type>() },
    };

    private static NumberFormat s_number_format            = NumberFormat.Default;

    /// <summary>
    /// Raised by refresh_banner_ads only when the banner's visibility actually changes.
    /// </summary>
    public static event Action on_banner_add_toggle_event = null;
    /// <summary>
    /// Raised at the end of every refresh_camera_position call.
    /// </summary>
    public static event Action on_camera_reposition_event = null;

    [SerializeField]
    private Camera      m_camera_2D                        = null;
    [SerializeField]
    private Camera      m_camera_3D                        = null;
    [SerializeField]
    private Camera      m_camera_3D_focus                  = null;
    [SerializeField]
    private Transform   m_editor_root                      = null;
    [SerializeField]
    private Transform   m_hud_root                         = null;
    [SerializeField]
    private HUDBottom   m_hud_bottom                       = null;
    [SerializeField]
    private HUDTop      m_hud_top                          = null;
    [SerializeField]
    private Toaster     m_toaster                          = null;

    /// <summary>
    /// Camera positions for each aspect-ratio bucket with no banner, followed by the same buckets
    /// with a banner at the bottom or at the top. refresh_camera_position copies one of these nine
    /// to both the 3D camera and the 3D focus camera.
    /// </summary>
    [SerializeField]
    private Vector3     m_camera_3D_position_3_4           = Vector3.zero;
    [SerializeField]
    private Vector3     m_camera_3D_position_9_16          = Vector3.zero;
    [SerializeField]
    private Vector3     m_camera_3D_position_9_18          = Vector3.zero;

    [SerializeField]
    private Vector3     m_camera_3D_position_3_4_banner_bottom  = Vector3.zero;
    [SerializeField]
    private Vector3     m_camera_3D_position_9_16_banner_bottom = Vector3.zero;
    [SerializeField]
    private Vector3     m_camera_3D_position_9_18_banner_bottom = Vector3.zero;
    [SerializeField]
    private Vector3     m_camera_3D_position_3_4_banner_top  = Vector3.zero;
    [SerializeField]
    private Vector3     m_camera_3D_position_9_16_banner_top = Vector3.zero;
    [SerializeField]
    private Vector3     m_camera_3D_position_9_18_banner_top = Vector3.zero;

    [SerializeField]
    private GameObject  m_error_display                = null;
    [SerializeField]
    private UIButton    m_error_button                 = null;
    [SerializeField]
    private UILabel     m_error_label                  = null;

    [SerializeField]
    private GameObject  m_loading_display              = null;
    [SerializeField]
    private UILabel     m_loading_label                = null;

    /// <summary>
    /// toggle_faded_background updates this panel's depth; the four tweens below show and dismiss
    /// the 2D and 3D faded backgrounds.
    /// </summary>
    [SerializeField]
    private UIPanel     m_panel_fade_background_2D     = null;
    [SerializeField]
    private TweenAlpha  m_tween_fade_background_2D_show    = null;
    [SerializeField]
    private TweenAlpha  m_tween_fade_background_2D_dismiss = null;
    [SerializeField]
    private TweenAlpha  m_tween_fade_background_3D_show    = null;
    [SerializeField]
    private TweenAlpha  m_tween_fade_background_3D_dismiss = null;

    /// <summary>
    /// Created lazily by the DebugMenu getter; debug_toggle_widget_debug uses it to tell a first
    /// call from later ones.
    /// </summary>
    private static DebugMenu s_debug_menu                  = null;
    /// <summary>
    /// load_language sets this as its last step. Until then load_language still does its work and
    /// OnLocalize does nothing.
    /// </summary>
    private static bool s_is_language_loaded                   = false;
    private static Coroutine s_coroutine_banner_ad             = null;
    /// <summary>
    /// Handle of the running scroll coroutine. While it is non-null a second start is refused; it
    /// is reset when the coroutine ends or when on_stop_all_coroutines runs.
    /// </summary>
    private static Coroutine s_coroutiune_scroll_to_beginning  = null;

    private static int s_resource_load_counter                 = 0;

    #region Setup/Cleanup

    public static void setup() {
        // The listeners are subscribed before the managers below are set up, so they are in place
        // for anything those setups raise.
        add_listeners();

        // Buckets the width-to-height ratio. 1080x1920 gives 0.5625, which is neither near 0.75
        // nor at or below 0.5, so it becomes Ratio_9_16. 1080x2160 gives 0.5 and becomes
        // Ratio_9_18. 1536x2048 matches 0.75 and becomes Ratio_3_4, as does any landscape ratio
        // above 0.75.
        double ratio_real = (double)Screen.width / (double)Screen.height;
        if (ratio_real > 0.75 || GameHelperTycoon.approximately(ratio_real, 0.75, 0.01)) {
            AspectRatio = AspectRatio.Ratio_3_4;
        }
        else if (ratio_real < 0.5 || GameHelperTycoon.approximately(ratio_real, 0.5, 0.01)) {
            AspectRatio = AspectRatio.Ratio_9_18;
        }
        else {
            AspectRatio = AspectRatio.Ratio_9_16;
        }

        // The HUD pieces come from serialized fields and are moved under the HUD root, so
        // is_active<T> with its default root finds them among that root's direct children.
        HUDBottom = Data.m_hud_bottom;
        HUDTop = Data.m_hud_top;
        Toaster = Data.m_toaster;

        GameHelper.add_child_to_parent(HUDBottom.transform, Data.m_hud_root, true);
        GameHelper.add_child_to_parent(HUDTop.transform, Data.m_hud_root, true);
        GameHelper.add_child_to_parent(Toaster.transform, Data.m_hud_root, true);

        UIPrefabReferences.setup();

        ScreenManager.setup();
        PopupManager.setup();
        IncentivizeManager.setup();
        TutorialManager.setup();
        FlyoffManager.setup();
        NoticeManager.setup();

        // Fills the localization cache from the current festival, kingdom and tournament state.
        cache_localization();

        // This relies on AspectRatio, which was set above.
        refresh_camera_position();

        //Load player preferences...
        if (SaveSystem.has_key(SAVE_KEY_NUMBER_FORMAT, SaveKeyType.Other)) {
            // Both branches assign through the property, even for the default, so on every launch
            // the format is saved, handed to StringDefinitions and broadcast.
            NumberFormat = SaveSystem.get_enum(SAVE_KEY_NUMBER_FORMAT, NumberFormat.Default);
        }
        else {
            NumberFormat = NumberFormat.Default;
        }
        //...Player end preferences

        if (CloudPatchHandler.IsCustomerSupportTool) {
            // In the customer support tool, setup stops here, before the delayed call below is
            // scheduled.
            return;
        }

        wait_to_call(show_admin_tools, UI_REFRESH_RATE);
    }

	#endregion

    //Exposed
	public static void disable_faded_background<T>(FadedBackgroundType faded_background_type, bool is_instant = false) where T : MonoBehaviourSingleton<T> {
		// The type's request is removed only if it is present. toggle_faded_background then hides
		// the fade only if this was the last request in its 2D or 3D group.
		if (faded_background_type == FadedBackgroundType.None) {
            return;
        }

        Type type_key = typeof(T);
        if (!s_faded_requests_t[faded_background_type].Contains(type_key)) {
            return;
        }

        s_faded_requests_t[faded_background_type].Remove(type_key);
        toggle_faded_background(false, faded_background_type, is_instant);
    }
    /// <summary>
    /// Works like the generic form but is keyed by object, and a null requester or one that never
    /// registered is ignored. Unlike enable, this accepts an inactive requester, so it can still
    /// release its request.
    /// </summary>
    public static void disable_faded_background(MonoBehaviour requester, FadedBackgroundType faded_background_type, bool is_instant = false) {
        if (faded_background_type == FadedBackgroundType.None) {
            return;
        }

        if (requester == null || !s_faded_requests[faded_background_type].Contains(requester)) {
            return;
        }

        s_faded_requests[faded_background_type].Remove(requester);
        toggle_faded_background(false, faded_background_type, is_instant);
    }

    /// <summary>
    /// Registers the singleton type once; a repeat call for the same type and background is
    /// ignored, so a single disable undoes any number of enables.
    /// </summary>
    public static void enable_faded_background<T>(FadedBackgroundType faded_background_type, bool is_instant = false) where T : MonoBehaviourSingleton<T> {
        if (faded_background_type == FadedBackgroundType.None) {
            return;
        }

        Type type_key = typeof(T);
        if (s_faded_requests_t[faded_background_type].Contains(type_key)) {
            return;
        }

        s_faded_requests_t[faded_background_type].Add(type_key);
        toggle_faded_background(true, faded_background_type, is_instant);
    }

    /// <summary>
    /// A null requester, one whose GameObject is inactive, or a duplicate is refused before
    /// anything is counted.
    /// </summary>
    public static void enable_faded_background(MonoBehaviour requester, FadedBackgroundType faded_background_type, bool is_instant = false) {
        if (faded_background_type == FadedBackgroundType.None) {
            return;
        }

        if (requester == null || !requester.gameObject.activeSelf || s_faded_requests[faded_background_type].Contains(requester)) {
            return;
        }

        s_faded_requests[faded_background_type].Add(requester);
        toggle_faded_background(true, faded_background_type, is_instant);
    }

    /// <summary>
    /// Dispatches on the type's base class to the popup, screen or tutorial manager, checked in
    /// that order, and any other type returns false. IsSubclassOf excludes the base class itself,
    /// so passing typeof(PopupBase) returns false.
    /// </summary>
    public static bool is_active(Type type) {
        if (type.IsSubclassOf(typeof(PopupBase))) {
            return PopupManager.is_active(type);
        }
        if (type.IsSubclassOf(typeof(ScreenBase))) {
            return ScreenManager.is_active(type);
        }
        if (type.IsSubclassOf(typeof(TutorialBase))) {
            return TutorialManager.is_active(type);
        }

        return false;
    }

    /// <summary>
    /// Looks only at direct children of root, which defaults to the HUD root. A UIBase-derived type
    /// counts as active when any such child IsShowing. Any other component type counts when a
    /// child's GameObject is activeSelf, whatever the state of its parents.
    /// </summary>
    public static bool is_active<T>(Transform root = null) where T : Component {
        if (root == null) {
            root = Data.m_hud_root.transform;
        }
        if (root == null) {
            return false;
        }

        if (typeof(T).IsSubclassOf(typeof(UIBase))) {
            UIBase[] uis = GameHelper.get_components_in_direct_children<T>(root, true) as UIBase[];
            for (int i = 0, imax = uis.Length; i < imax; ++i) {
                if (uis[i].IsShowing) {
                    return true;
                }
            }
        }
        else {
            T[] components = GameHelper.get_components_in_direct_children<T>(root);
            for (int i = 0, imax = components.Length; i < imax; ++i) {
                if (components[i].gameObject.activeSelf) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Opens the screen or popup tied to the given resource type; resource types without a case do
    /// nothing.
    /// </summary>
    public static void force_navigation(PlayerResourceType player_resource_type, UIShowSource source) {
        switch (player_resource_type) {
        case PlayerResourceType.CrateKey:
            ScreenManager.show<ScreenRewardCrates>(source);
            break;
        case PlayerResourceType.CurrencyGoldEmpire:
            ScreenManager.show<ScreenGoldEmpire>(source);
            break;
        case PlayerResourceType.CurrencyPremium:
            ScreenManager.show<ScreenShop>("CurrencyPremiumVariant", source);
            break;
        case PlayerResourceType.TokenProductCurrencySoft:
            ScreenManager.show<ScreenShop>("CurrencySoftOne", source);
            break;
        case PlayerResourceType.TokenGachaBronze:
        case PlayerResourceType.TokenGachaSilver:
        case PlayerResourceType.TokenGachaGold:
            PopupManager.show<PopupAdvisorGacha>(source);
            break;
        case PlayerResourceType.TokenPrestige:
            ScreenManager.show<ScreenPrestige>(source);
            break;
        case PlayerResourceType.TokenProfitBoost:
            PopupManager.show<PopupProfitBoost>(source);
            break;
        case PlayerResourceType.TokenQuest:
        case PlayerResourceType.TokenQuestRefresh:
            ScreenManager.show<ScreenQuests>(source);
            break;
        case PlayerResourceType.VIP:
        case PlayerResourceType.VIPTime:
            ScreenManager.show<ScreenVIP>(source);
            break;
        }
    }

    /// <summary>
    /// The body runs once. With no saved language it maps the device language to a name, falling
    /// back to English, and assigns it through Language, which saves it only if Localization knows
    /// it. With a saved language it applies it straight to Localization without saving it again.
    /// StringDefinitions is set up afterwards in both cases.
    /// </summary>
    public static void load_language() {
        if (s_is_language_loaded) {
            return;
        }

        if (string.IsNullOrEmpty(Language)) {
            switch (Application.systemLanguage) {
            case SystemLanguage.ChineseSimplified:
                Language = "Chinese (Simplified)";
                break;
            case SystemLanguage.ChineseTraditional:
                Language = "Chinese (Traditional)";
                break;
            case SystemLanguage.Dutch:
                Language = "Dutch";
                break;
            case SystemLanguage.English:
                Language = "English";
                break;
            case SystemLanguage.French:
                Language = "French";
                break;
            case SystemLanguage.German:
                Language = "German";
                break;
            case SystemLanguage.Italian:
                Language = "Italian";
                break;
            case SystemLanguage.Japanese:
                Language = "Japanese";
                break;
            case SystemLanguage.Korean:
                Language = "Korean";
                break;
            case SystemLanguage.Norwegian:
                Language = "Norwegian";
                break;
            case SystemLanguage.Portuguese:
                Language = "Portuguese";
                break;
            case SystemLanguage.Russian:
                Language = "Russian";
                break;
            case SystemLanguage.Spanish:
                Language = "Spanish";
                break;
            default:
                Language = "English";
                break;
            }
        }
        else {
            Localization.language = Language;
        }

        StringDefinitions.setup();

        // Set only after the language is applied, so any OnLocalize call raised during this method
        // returns early.
        s_is_language_loaded = true;
    }

    /// <summary>
    /// Closes the topmost layer: an active tutorial first, then a popup, then a screen, and
    /// otherwise the bottom HUD's own back handling. Nothing happens while the loading display is
    /// up or a screen is being instantiated.
    /// </summary>
    public static void navigate_backwards() {
        if (Data.m_loading_display.activeSelf || ScreenManager.IsInstantiating) {
            return;
        }

        if (TutorialManager.is_any_active()) {
            TutorialManager.navigate_backwards();
        }
        else if (PopupManager.is_any_active()) {
            PopupManager.navigate_backwards();
        }
        else if (ScreenManager.is_any_active()) {
            ScreenManager.navigate_backwards();
        }
        else if (is_active<HUDBottom>()) {
            HUDBottom.navigate_backwards();
        }
    }

    /// <summary>
    /// Empty URLs are ignored. Without a network connection the no-internet popup shows instead of
    /// the URL opening.
    /// </summary>
    public static void open_url(string url) {
        if (string.IsNullOrEmpty(url)) {
            return;
        }

        if (NetworkStateManager.isConnected) {
            Application.OpenURL(url);
        }
        else {
            PopupManager.show<PopupNoInternet>(UIShowSource.UIManager);
        }
    }

    /// <summary>
    /// The banner stays as it is until TutorialFranchise03 is complete and the ad system is
    /// initialized, because these early returns neither show nor hide it. After that it is hidden
    /// while loading, or while a popup, screen transition or tutorial is active. It shows only when
    /// the map screen exists, its aperture is not showing and AdManager allows a banner.
    /// </summary>
    public static void refresh_banner_ads() {
        if (!TutorialManager.is_complete<TutorialFranchise03>()) {
            return;
        }

        if (!AdSystem.IsInitialized) {
            return;
        }

        bool should_show = false;

        ScreenMap screen_map = ScreenManager.get<ScreenMap>();
        if (Data.m_loading_display.activeSelf || PopupManager.is_any_active(true) || ScreenManager.IsTransitionActive || TutorialManager.is_any_active()) {
            should_show = false;
        }
        else if (screen_map != null && !screen_map.IsApetureShowing) {
            should_show = AdManager.IsBannerAdPossible;
        }

        // When the wanted state already matches AdSystem.BannerVisible, no show or hide call is
        // made and no event fires.
        if (should_show == AdSystem.BannerVisible) {
            return;
        }

        if (should_show) {
            AdSystem.show_banner();
        }
        else {
            AdSystem.hide_banner();
        }

        if (on_banner_add_toggle_event != null) {
            on_banner_add_toggle_event();
        }
    }

    /// <summary>
    /// Picks one of the nine serialized positions from AspectRatio, whether a banner is possible,
    /// and which side it sits on. Before the ad system is initialized the side comes from
    /// BANNER_ADS_POSITION instead. For example, Ratio_9_16 with a possible bottom banner picks
    /// m_camera_3D_position_9_16_banner_bottom. If AspectRatio matches no case, the camera's
    /// current position is written back unchanged.
    /// </summary>
    public static void refresh_camera_position() {
        Vector3 position_3D = Camera3D.transform.localPosition;
        bool is_banner_ad   = AdManager.IsBannerAdPossible;

        bool is_banner_top;
        if (AdSystem.IsInitialized) {
            is_banner_top = AdSystem.BannerPosition == AdSystemBannerPosition.Top;
        }
        else {
            is_banner_top = ABVariables.BANNER_ADS_POSITION.Value == "Top";
        }

        switch (UIManager.AspectRatio) {
        case AspectRatio.Ratio_3_4:
            position_3D =  !is_banner_ad ? Data.m_camera_3D_position_3_4 : (is_banner_top ? Data.m_camera_3D_position_3_4_banner_top  : Data.m_camera_3D_position_3_4_banner_bottom);
            break;
        case AspectRatio.Ratio_9_16:
            position_3D = !is_banner_ad ? Data.m_camera_3D_position_9_16 : (is_banner_top ? Data.m_camera_3D_position_9_16_banner_top : Data.m_camera_3D_position_9_16_banner_bottom);
            break;
        case AspectRatio.Ratio_9_18:
            position_3D = !is_banner_ad ? Data.m_camera_3D_position_9_18 : (is_banner_top ? Data.m_camera_3D_position_9_18_banner_top : Data.m_camera_3D_position_9_18_banner_bottom);
            break;
        }

        Camera3D.transform.localPosition = position_3D;
        // The focus camera is kept at the same local position as the 3D camera.
        Data.m_camera_3D_focus.transform.localPosition = position_3D;

        //Notification for any listeners...
        if (on_camera_reposition_event != null) {
            on_camera_reposition_event();
        }
        //...Notification end
    }

    /// <summary>
    /// Only one scroll runs at a time, and calls made while it runs are ignored.
    /// </summary>
    public static void scroll_to_beginning() {
        if (s_coroutiune_scroll_to_beginning != null) {
            return;
        }

        s_coroutiune_scroll_to_beginning = start_coroutine(scroll_to_beginning_coroutine());
    }

    /// <summary>
    /// In the customer support tool this opens the cloud patch screen and drops the loading display
    /// at once. Otherwise the map screen is shown and the loading display stays up until
    /// dismiss_loading_text runs.
    /// </summary>
    public static void show() {
        if (CloudPatchHandler.IsCustomerSupportTool) {
            ScreenManager.show<ScreenCloudPatch>();
            dismiss_loading_text();
            return;
        }

        ScreenManager.show<ScreenMap>(UIShowSource.UIManager);
    }

    /// <summary>
    /// Only the error listener is removed here. On devices where it was never added, removing it
    /// has no effect.
    /// </summary>
    public static void shut_down() {
        ErrorManager.on_error_enqueue_event -= on_error_enqueue_listener;

        NGUITools.SetActive(Data, false);
    }

    /// <summary>
    /// Public entry to the inherited wait_to_call, letting other code run action after delay
    /// seconds.
    /// </summary>
    public static void ui_delayed_call(Action action, float delay = 0f) {
        wait_to_call(action, delay);
    }

    /// <summary>
    /// Calls to this method are removed at compile time unless DEBUG or UNITY_EDITOR is defined
    /// where the call is made.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void debug_enter_test_suite() {
        NGUITools.SetActive(Data.m_hud_root, false);
        HUDBottom.dismiss();
        HUDTop.dismiss();
        Toaster.dismiss();
    }

    /// <summary>
    /// The first call goes through DebugMenu, which creates the menu, and then runs its setup;
    /// later calls toggle its visibility.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void debug_toggle_widget_debug() {
        if (s_debug_menu == null) {
            DebugMenu.setup();
        }
        else {
            DebugMenu.toggle_visibility();
        }
    }

    /// <summary>
    /// Dismisses the error being shown and displays the next one if more are queued; once the queue
    /// is empty the display closes.
    /// </summary>
    public void on_debug_error_click() {
        ErrorManager.dismiss();

        if (ErrorManager.HasErrors) {
            debug_display_error(ErrorManager.peek());
        }
        else {
            NGUITools.SetActive(Data.m_error_display, false);
        }
    }

    /// <summary>
    /// Builds a heading from the log type, so a whitelisted developer warning reads "WHITELISTED ||
    /// DEVELOPER || WARNING:" before the message. Whitelisting decides the color before the log
    /// type is looked at: whitelisted errors get (1, 0.5, 0.3125), Error and Exception get pure
    /// red, and everything else gets (1, 0.3125, 0), all at alpha 0.75.
    /// </summary>
    public static void debug_display_error(ErrorManager.Error error) {
        if (error == null) {
            return;
        }

        UIButton.current = null;

        NGUITools.SetActive(Data.m_error_display, true);

        //Setup head
        string error_head_text = error.LogType.ToString().ToUpper() + ":\n\n";
        if (error.IsDevLog) {
            error_head_text = "DEVELOPER || " + error_head_text;
        }

        //Set color for error type
        Color color_target     = Color.red;
        if (error.IsWhitelisted) {
            error_head_text = "WHITELISTED || " + error_head_text;
            color_target    = new Color(1.0f, 0.5f, 0.3125f, 0.75f);
        }
        else if (error.LogType == LogType.Error || error.LogType == LogType.Exception) {
            color_target    = new Color(1.0f, 0.0f, 0.0f, 0.75f);
        }
        else {
            color_target    = new Color(1.0f, 0.3125f, 0.0f, 0.75f);
        }
        //...Colors end

        Data.m_error_button.defaultColor = color_target;
        UIHelper.set_value(Data.m_error_label, error_head_text + error.Message);
    }

    /// <summary>
    /// A coroutine stopped before its end would leave this handle set and block every later
    /// scroll_to_beginning call, so it is cleared here.
    /// </summary>
    protected override void on_stop_all_coroutines() {
        s_coroutiune_scroll_to_beginning = null;
    }

    /// <summary>
    /// Pairs each game, UI and input event with its listener below; the error listener is added
    /// only on developer devices.
    /// </summary>
    private static void add_listeners() {
        FestivalManager.on_festival_state_changed_event += on_festival_state_changed_listener;
        InputHandler.on_android_back_button_event       += on_android_back_button_listener;
        InputHandler.on_android_menu_button_event       += on_android_menu_button_listener;
        KingdomManager.on_lineage_changed_event         += on_lineage_changed_listener;
        Main.on_game_unpause_event                      += on_game_unpause_listener;
        PlayerManager.on_player_level_changed_event     += on_player_level_changed_listener;
        PopupBase.on_popup_dismiss_event                += on_popup_dismiss_listener;
        PopupBase.on_popup_show_event                   += on_popup_show_listener;
        ProductBase.on_product_purchased_event          += on_product_purchased_listener;
        ScreenBase.on_screen_show_event                 += on_screen_show_listener;
        ScreenBase.on_screen_dismiss_event              += on_screen_dismiss_listener;
        ScreenMap.on_load_map_start_event               += on_load_map_start_listener;
        ScreenMap.on_load_map_complete_event            += on_load_map_complete_listener;
        TournamentManager.on_tournament_assign_league_event  += on_tournament_assign_league_listener;
        TournamentManager.on_tournament_enroll_event         += on_tournament_enroll_listener;
        TournamentManager.on_tournament_state_changed_event  += on_tournament_state_changed_listener;
        TutorialBase.on_tutorial_dismiss_event          += on_tutorial_dismiss_listener;
        TutorialBase.on_tutorial_show_event             += on_tutorial_show_listener;
        UIButton.on_unavailable_button_click            += on_unavailable_button_listener;
        UICamera.onPress                                += on_touch_listener;

        if (DebugManager.IsDeveloperDevice) {
            ErrorManager.on_error_enqueue_event += on_error_enqueue_listener;
        }
    }

    /// <summary>
    /// Refreshes the cached display names for the active festival, prestige and soft currencies,
    /// the festival, the income boost, the kingdom, and the tournament lineage and league. It then
    /// raises UILocalize's change event so widgets that use the cache can update.
    /// </summary>
    private static void cache_localization() {
        UILocalize.s_cache[LocalizationCacheType.CurrencyFestival]       = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE[FestivalManager.ActiveCurrencyFestival];
        UILocalize.s_cache[LocalizationCacheType.CurrencyFestivalPlural] = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[FestivalManager.ActiveCurrencyFestival];
        UILocalize.s_cache[LocalizationCacheType.CurrencyPrestige]       = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE[KingdomManager.ActiveCurrencyPrestige];
        UILocalize.s_cache[LocalizationCacheType.CurrencyPrestigePlural] = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[KingdomManager.ActiveCurrencyPrestige];
        UILocalize.s_cache[LocalizationCacheType.CurrencySoft]           = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE[KingdomManager.ActiveCurrencySoft];
        UILocalize.s_cache[LocalizationCacheType.CurrencySoftPlural]     = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[KingdomManager.ActiveCurrencySoft];
        UILocalize.s_cache[LocalizationCacheType.Festival]               = StringDefinitions.DISPLAY_NAMES_FESTIVAL[FestivalManager.ActiveFestival];
        UILocalize.s_cache[LocalizationCacheType.IncomeBoost]            = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE[KingdomManager.ActiveIncomeMultipler];
        UILocalize.s_cache[LocalizationCacheType.Kingdom]                = StringDefinitions.DISPLAY_NAMES_LINEAGE[KingdomManager.ActiveLineage];
        UILocalize.s_cache[LocalizationCacheType.TournamentLineage]      = StringDefinitions.DISPLAY_NAMES_LINEAGE[TournamentManager.ActiveLineage];
        UILocalize.s_cache[LocalizationCacheType.TournamentLeague]       = StringDefinitions.build_string(TournamentManager.CurrentLeague);

        UILocalize.invoke_localization_cache_changed_event();
    }

    /// <summary>
    /// Reverses show_loading_text. It hides the overlay, shows the top HUD and toaster, and shows
    /// the bottom HUD only when the map screen is active. It also restores the flyoff depths and
    /// re-evaluates banners, which the loading display kept hidden.
    /// </summary>
    private static void dismiss_loading_text() {
        NGUITools.SetActive(Data.m_loading_display, false);
        HUDTop.show();
        Toaster.show();
        if (ScreenManager.is_active<ScreenMap>()) {
            HUDBottom.show();
        }

        FlyoffManager.toggle_all_depths(true);

        refresh_banner_ads();
    }

    /// <summary>
    /// The 2D group sums Popup, Tutorial and Loading requests, while the 3D group is World alone.
    /// Each type's count adds its instance requests and its type requests.
    /// </summary>
    private static int get_faded_request_count(bool is_3D) {
        if (is_3D) {
            return get_faded_request_count(FadedBackgroundType.World);
        }

        return get_faded_request_count(FadedBackgroundType.Popup) +  get_faded_request_count(FadedBackgroundType.Tutorial) + get_faded_request_count(FadedBackgroundType.Loading);
    }
    private static int get_faded_request_count(FadedBackgroundType faded_background_type) {
        return s_faded_requests[faded_background_type].Count + s_faded_requests_t[faded_background_type].Count;
    }

    /// <summary>
    /// Loading outranks Tutorial, which outranks Popup, so one Tutorial request plus one Loading
    /// request put the panel at 100. With no 2D requests at all it still returns the Popup depth of
    /// 30.
    /// </summary>
    private static int get_faded_target_depth() {
        if (get_faded_request_count(FadedBackgroundType.Loading) > 0) {
            return FADED_PANEL_DEPTH[FadedBackgroundType.Loading];
        }

        if (get_faded_request_count(FadedBackgroundType.Tutorial) > 0) {
            return FADED_PANEL_DEPTH[FadedBackgroundType.Tutorial];
        }

        return FADED_PANEL_DEPTH[FadedBackgroundType.Popup];
    }

    /// <summary>
    /// Re-localizes achievement, product and quest strings and rebuilds the cache. It runs on
    /// festival and lineage changes and from OnLocalize.
    /// </summary>
    private static void localize_managers() {
        AchievementManager.localize_strings();
        ProductManager.localize_strings();
        QuestManager.localize_strings();

        cache_localization();
    }

    /// <summary>
    /// Both tweens of the chosen layer are stopped before one of them is started, so a show never
    /// runs alongside a still-running dismiss. is_status_quo records whether neither tween was
    /// running beforehand and is passed on to UIHelper.play. An instant change sets the tween
    /// straight to its end value.
    /// </summary>
    private static void play_faded_background_tweens(bool visible, bool is_3D, bool is_instant) {
        TweenAlpha tween_dismiss = null;
        TweenAlpha tween_show    = null;
        TweenAlpha tween         = null;
        bool is_status_quo       = true;

        if (is_3D) {
            tween_dismiss = Data.m_tween_fade_background_3D_dismiss;
            tween_show    = Data.m_tween_fade_background_3D_show;
        }
        else {
            tween_dismiss = Data.m_tween_fade_background_2D_dismiss;
            tween_show    = Data.m_tween_fade_background_2D_show;
        }

        is_status_quo         = !tween_show.enabled && !tween_dismiss.enabled;
        tween_show.enabled    = false;
        tween_dismiss.enabled = false;
        tween                 = visible ? tween_show : tween_dismiss;

        if (is_instant) {
            tween.value = tween.to;
        }
        else {
            UIHelper.play(tween, true, is_status_quo);
        }
    }

    /// <summary>
    /// Re-evaluates banners after UI_REFRESH_RATE (0.1 s) rather than immediately, keeping the
    /// pending coroutine in s_coroutine_banner_ad. The dismiss and unpause listeners use this,
    /// while the show listeners refresh at once.
    /// </summary>
    private static void queue_banner_ad_refresh() {
        wait_to_call(refresh_banner_ads, ref s_coroutine_banner_ad, UI_REFRESH_RATE, true);
    }

    private static void show_admin_tools() {
        if (DebugManager.IsDebugBuild) {
        }
    }

    /// <summary>
    /// Returns immediately when the overlay is already up, so popups are dismissed only on the
    /// first call. Flyoffs are lowered, and each HUD piece is dismissed only if it is showing.
    /// </summary>
    private static void show_loading_text() {
        if (Data.m_loading_display.activeSelf) {
            return;
        }

        PopupManager.dismiss_all();

        FlyoffManager.toggle_all_depths(false);

        NGUITools.SetActive(Data.m_loading_display, true);
        UIHelper.set_value(Data.m_loading_label, StringDefinitions.get_loading_screen_string());

        if (is_active<HUDBottom>()) {
            HUDBottom.dismiss();
        }
        if (is_active<HUDTop>()) {
            HUDTop.dismiss();
        }
        if (is_active<Toaster>()) {
            Toaster.dismiss();
        }
    }

    /// <summary>
    /// Sets the 2D panel depth on every call, but plays tweens only on a group's edge: an enable
    /// that brings the count to one, or a disable that brings it to zero. For example, a Popup
    /// enable gives count 1, depth 30 and the 2D show tween. A later Tutorial enable gives count 2
    /// and only raises the depth to 50.
    /// </summary>
    private static void toggle_faded_background(bool visible, FadedBackgroundType faded_background_type, bool is_instant) {
        Data.m_panel_fade_background_2D.depth = get_faded_target_depth();
        bool is_3D                              = faded_background_type == FadedBackgroundType.World;

        if (visible && get_faded_request_count(is_3D) != 1) {
            return;
        }
        if (!visible && get_faded_request_count(is_3D) != 0) {
            return;
        }

        // While a World fade is held, the 3D fade runs opposite to the 2D one: it is hidden when a
        // 2D fade appears and shown again when the last 2D request goes.
        if (!is_3D && get_faded_request_count(true) > 0) {
            play_faded_background_tweens(!visible, true, is_instant);
        }

        play_faded_background_tweens(visible, is_3D, is_instant);
    }

    /// <summary>
    /// Switches back to the map and waits until it is active, then locks input keyed by the map
    /// screen and hides the bottom HUD and toaster. It scrolls to the first kingdom of the active
    /// lineage and finally restores everything.
    /// </summary>
    private static IEnumerator scroll_to_beginning_coroutine() {
        IsWaitingForMap = true;

        // The screens opened over the map are closed first, so the map shows for its scroll.
        ScreenManager.go_back_to<ScreenMap>();
        while (!ScreenManager.is_active<ScreenMap>()) {
            yield return null;
        }

        ScreenMap screen = ScreenManager.get<ScreenMap>();

        HUDTop.disable_input(screen);
        HUDBottom.dismiss();
        Toaster.dismiss();
        screen.disable_input(screen);

        screen.shrink_widgets_on_sockets();
        screen.scroll_to_socket(KingdomManager.ActiveLineageKingdomFirst, () => {
            IsWaitingForMap = false;
        });

        // Each do-while waits at least 0.1 s even when its condition is already false. The first
        // waits for the scroll callback and the second for any prestige in progress.
        do {
            yield return WAIT_FOR_UI_REFRESH;
        } while (IsWaitingForMap);

        do {
            yield return WAIT_FOR_UI_REFRESH;
        } while (PlayerManager.IsPrestigeOccurring);

        HUDTop.enable_input(screen);
        HUDBottom.show();
        Toaster.show();
        screen.enable_input(screen);

        // Cleared here so scroll_to_beginning can start again.
        s_coroutiune_scroll_to_beginning = null;
    }

    /// <summary>
    /// Checks the same blocking states as navigate_backwards first, so no dismiss sound plays when
    /// the press is blocked.
    /// </summary>
    private static void on_android_back_button_listener() {
        if (Data.m_loading_display.activeSelf || ScreenManager.IsInstantiating) {
            return;
        }

        SoundManager.play_sound(SoundType.ButtonDismiss00);
        navigate_backwards();
    }

    /// <summary>
    /// Settings open only from the map, with HUD input enabled and no popup or tutorial up.
    /// </summary>
    private static void on_android_menu_button_listener() {
        if (Data.m_loading_display.activeSelf || ScreenManager.IsInstantiating) {
            return;
        }

        if (HUDTop.IsInputDisabled || PopupManager.is_any_active() || TutorialManager.is_any_active() || !ScreenManager.is_active<ScreenMap>()) {
            return;
        }

        SoundManager.play_sound(SoundType.ButtonDismiss00);
        ScreenManager.show<ScreenSettings>(UIShowSource.AndroidButtonMenu);
    }

    /// <summary>
    /// Errors are not displayed outside play mode. During a unit test suite each error is dismissed
    /// at once instead of shown. Otherwise the head of the queue from ErrorManager.peek() is
    /// displayed, which is not necessarily the error passed in.
    /// </summary>
    private static void on_error_enqueue_listener(ErrorManager.Error error) {
        if (!Application.isPlaying) {
            return;
        }

        if (UnitTestManager.IsSuiteRunning) {
            ErrorManager.dismiss();
            return;
        }

        debug_display_error(ErrorManager.peek());
    }

    private static void on_festival_state_changed_listener() {
        localize_managers();
    }

    private static void on_game_unpause_listener() {
        queue_banner_ad_refresh();
    }

    private static void on_lineage_changed_listener(LineageType previous_lineage_type, LineageType new_lineage_type) {
        localize_managers();
    }

    private static void on_load_map_start_listener() {
        show_loading_text();
    }

    private static void on_load_map_complete_listener() {
        dismiss_loading_text();
    }

    /// <summary>
    /// If the bottom HUD was hidden when the level changed, it is shown again on the map.
    /// </summary>
    private static void on_player_level_changed_listener() {
        if (!HUDBottom.IsShowing && ScreenManager.is_active<ScreenMap>()) {
            HUDBottom.show();
        }
    }

    /// <summary>
    /// Dismissals of popups, screens and tutorials queue a delayed banner check, while their shows
    /// refresh immediately.
    /// </summary>
    private static void on_popup_dismiss_listener(PopupBase popup) {
        queue_banner_ad_refresh();
    }

    private static void on_popup_show_listener(PopupBase popup) {
        refresh_banner_ads();
    }

    /// <summary>
    /// Only in-app purchases trigger the banner and camera refresh.
    /// </summary>
    private static void on_product_purchased_listener(ProductBase product, ProductSource source) {
        if (product is ProductIAP) {
            refresh_banner_ads();
            refresh_camera_position();
        }
    }

    /// <summary>
    /// Once no screen is active, the world flyoff depth is turned back on.
    /// </summary>
    private static void on_screen_dismiss_listener(ScreenBase screen) {
        if (!ScreenManager.is_any_active()) {
            FlyoffManager.toggle_depth(FlyoffDepth.World, true);
        }

        queue_banner_ad_refresh();
    }

    /// <summary>
    /// ScreenMenu screens hide the bottom HUD, and other screens show it when the map is active. In
    /// both cases the top HUD is shown before banners are re-evaluated.
    /// </summary>
    private static void on_screen_show_listener(ScreenBase screen) {
        if (screen is ScreenMenu) {
            if (is_active<HUDBottom>()) {
                HUDBottom.dismiss();
            }
            HUDTop.show();
        }
        else {
            if (ScreenManager.is_active<ScreenMap>()) {
                HUDBottom.show();
            }
            HUDTop.show();
        }

        refresh_banner_ads();
    }

    /// <summary>
    /// Acts only on release. The last NGUI event position is converted through the 2D camera, and a
    /// tap effect spawns at that point.
    /// </summary>
    private static void on_touch_listener(GameObject game_object, bool is_pressed) {
        if (!is_pressed) {
            Vector2 screen_touch = UICamera.lastEventPosition;
            Vector3 world_touch  = Camera2D.ScreenToWorldPoint(screen_touch);
            VisualEffectsManager.spawn_visual_effect(VisualEffectType.TapInterface, world_touch);
        }
    }

    private static void on_tournament_assign_league_listener() {
        cache_localization();
    }

    private static void on_tournament_enroll_listener() {
        cache_localization();
    }

    private static void on_tournament_state_changed_listener() {
        cache_localization();
    }

    private static void on_tutorial_dismiss_listener(TutorialBase tutorial) {
        queue_banner_ad_refresh();
    }

    private static void on_tutorial_show_listener(TutorialBase tutorial) {
        refresh_banner_ads();
    }

    /// <summary>
    /// With no current button nothing happens. Otherwise the nearest UIBase above the clicked
    /// button rechecks its input-disable requests, and then the unavailable sound plays.
    /// </summary>
    private static void on_unavailable_button_listener() {
        if (UIButton.current == null) {
            return;
        }

        UIBase ui_base = NGUITools.FindInParents<UIBase>(UIButton.current.transform);
        if (ui_base != null) {
            ui_base.validate_disable_input_requests();
        }

        SoundManager.play_sound(SoundType.ButtonUnavailable);
    }

    #region LocalizationExtension...

	/// <summary>
	/// Does nothing until load_language has finished. After that it rebuilds strings behind the
	/// loading overlay and removes the overlay one second later.
	/// </summary>
	private void OnLocalize() {
		if (!s_is_language_loaded) {
			return;
		}

		StringDefinitions.setup();
        show_loading_text();
        localize_managers();
        wait_to_call(dismiss_loading_text, 1.0f);
	}

	#endregion

    #region ...LocalizationExtension

    /// <summary>
    /// The loading overlay is shown from the start, so the UI stays covered until
    /// dismiss_loading_text runs.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        NGUITools.SetActive(m_loading_display, true);
        UIHelper.set_value(m_loading_label, StringDefinitions.get_loading_screen_string());
    }

    public override void editor_validate() {}

    #endregion
}
