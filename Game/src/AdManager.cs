/*
 * Decides when interstitial ads are requested and shown, and picks for each placement an
 * internal-only or an external-plus-internal alias from A/B variables, cooldowns and frequency
 * caps. setup subscribes to game and AdSystem events, builds the alias table, registers the
 * internal waterfalls and starts a ticking coroutine that counts idle time. Game events and the
 * idle counter call queue_interstitial, which defers request_interstitial. That method records a
 * pending alias and asks AdSystem to cache it, and the loaded listener shows only aliases still
 * pending. The displayed, failed and dismissed listeners update the pending list, the active alias
 * and the cooldown timestamps and cap counters persisted through SaveSystem. The class also limits
 * coarse-location permission prompts and runs the quit-with-interstitial flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreTech.NativeUtilities;
using UnityEngine;

public class AdManager : MonoBehaviourSingleton<AdManager>
{
	public static double ExternalCooldownRampTime
	{
		get
		{
			// The external cooldown shrinks linearly with player level and is floored at the
			// minimum cooldown. Example: base 120, multiplier 0.01, level 30 gives 120 * (1 - 0.3)
			// = 84; at level 90 it gives 12, which is raised to a minimum of 60. Levels past 1 /
			// multiplier would go negative and also end at the minimum.
			float _externalCooldownRampTime = ABVariables.INTERSTITIALS_COOLDOWN_EXTERNAL.Value * (1 - ABVariables.INTERSTITIALS_RAMP_MULTIPLIER.Value * PlayerManager.Level);

			if (_externalCooldownRampTime < ABVariables.INTERSTITIALS_MINIMUM_COOLDOWN.Value) {
				_externalCooldownRampTime = ABVariables.INTERSTITIALS_MINIMUM_COOLDOWN.Value;
			}

			return _externalCooldownRampTime;
		}
	}

	/// <summary>
	/// Number of external interstitials dismissed inside the current external cap window; it is
	/// persisted so it survives restarts.
	/// </summary>
	public static int ExternalFrequencyCapInterstitialsShownCount
	{
		get { return SaveSystem.get_int(SAVE_KEY_EXTERNAL_FREQUENCY_CAP_TIMES_SHOWN, 0); }

		private set { SaveSystem.set_int(SAVE_KEY_EXTERNAL_FREQUENCY_CAP_TIMES_SHOWN, value); }
	}

	/// <summary>
	/// Stored as the end of the current cap window, not its start, so the remaining time is simply
	/// end minus now.
	/// </summary>
	public static double ExternalFrequencyCapTime
	{
		get { return SaveSystem.get_double(SAVE_KEY_EXTERNAL_FREQUENCY_CAP_TIME, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_EXTERNAL_FREQUENCY_CAP_TIME, value); }
	}

	public static double ExternalFrequencyCapSecondsRemaining
	{
		// Clamped at zero, so an expired or never-started window (stored 0.0) reads as 0
		// remaining.
		get { return Math.Max(0, ExternalFrequencyCapTime - Main.CurrentTime); }
	}

	/// <summary>
	/// Counts every dismissed interstitial, internal or external, inside the current global cap
	/// window.
	/// </summary>
	public static int GlobalFrequencyCapInterstitialsShownCount
	{
		get { return SaveSystem.get_int(SAVE_KEY_GLOBAL_FREQUENCY_CAP_TIMES_SHOWN, 0); }

		private set { SaveSystem.set_int(SAVE_KEY_GLOBAL_FREQUENCY_CAP_TIMES_SHOWN, value); }
	}

	public static double GlobalFrequencyCapTime
	{
		get { return SaveSystem.get_double(SAVE_KEY_GLOBAL_FREQUENCY_CAP_TIME, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_GLOBAL_FREQUENCY_CAP_TIME, value); }
	}

	public static double GlobalFrequencyCapSecondsRemaining
	{
		get { return Math.Max(0, GlobalFrequencyCapTime - Main.CurrentTime); }
	}

	public static float IdleInterstitialSecondsRemaining
	{
		// s_idle_counter rises by one per coroutine tick while nothing is pending or showing, and
		// touches reset it. Example: an idle cooldown of 90 and a counter of 30 leave 60.
		get { return Mathf.Max(ABVariables.INTERSTITIALS_COOLDOWN_IDLE.Value - s_idle_counter, 0.0f); }
	}

	public static bool IsBannerAdPossible
	{
		get
		{
			// An empty or missing variant turns banners off.
			if (string.IsNullOrEmpty(ABVariables.BANNER_ADS_VARIANT.Value)) {
				return false;
			}

			// The IAP variant is the only value that enables banners, and only until the player
			// buys the IAP product; any other variant string yields false.
			if (ABVariables.BANNER_ADS_VARIANT.Value == EnumCache.BANNER_AD_VARIANT[BannerAdVariant.IAP]) {
				return !ProductManager.HasPurchasedProductIAP;
			}

			return false;
		}
	}

	public static bool IsExternalInterstitialOnCooldown
	{
		get
		{
			// LastExternalInterstitialTime can be set to one unit ahead of now, and the Max(0,
			// ...) in SecondsSinceLastExternalInterstitial keeps that from going negative, so the
			// cooldown still applies.
			if (SecondsSinceLastExternalInterstitial < ExternalCooldownRampTime) {
				return true;
			}

			return false;
		}
	}

	public static bool IsExternalInterstitialCappedOut
	{
		get
		{
			// A negative limit turns the external cap off entirely.
			if (ABVariables.INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_LIMIT.Value < 0) {
				return false;
			}

			// Once the window has ended, the stale count is ignored until the next external
			// dismissal starts a new window.
			if (ExternalFrequencyCapSecondsRemaining <= 0) {
				return false;
			}

			// Capped once the count reaches the limit. Example: with a limit of 3 and an open
			// window, counts 0 to 2 pass and 3 blocks.
			return !(ExternalFrequencyCapInterstitialsShownCount < ABVariables.INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_LIMIT.Value);
		}
	}

	public static bool IsExternalInterstitialPossible
	{
		get
		{
			// External ads are never chosen in the editor, so editor requests fall through to the
			// internal alias.
			if (Application.isEditor) {
				return false;
			}

			if (PlayerManager.Level < ABVariables.INTERSTITIALS_REQUIRED_LEVEL_EXTERNAL.Value) {
				return false;
			}

			if (ProductManager.HasPurchasedProductIAP) {
				return false;
			}

			if (IsExternalInterstitialCappedOut) {
				return false;
			}

			// This check sits after the IAP and cap checks but before the UI and session-age
			// checks, so a pending quit flow skips only the latter.
			if (s_on_quit_cancelled != null) {
				return true;
			}

			if (TutorialManager.is_ui_busy()) {
				return false;
			}

			// First-session players get no external ads for their first 1800 SecondsInGame.
			if (Main.IsFirstSession && Main.SecondsInGame < 1800) {
				return false;
			}

			// Install age must be at least five minimum cooldowns. Example: a minimum of 60 blocks
			// externals for the first 300 since install.
			if (Main.SecondsSinceInstall < ABVariables.INTERSTITIALS_MINIMUM_COOLDOWN.Value * 5.0) {
				return false;
			}

			return true;
		}
	}

	public static bool IsGlobalInterstitialCappedOut
	{
		get
		{
			// Same shape as the external cap, but counted over all interstitials; a negative limit
			// disables it.
			if (ABVariables.INTERSTITIALS_GLOBAL_FREQUENCY_CAP_LIMIT.Value < 0) {
				return false;
			}

			if (GlobalFrequencyCapSecondsRemaining <= 0) {
				return false;
			}

			return !(GlobalFrequencyCapInterstitialsShownCount < ABVariables.INTERSTITIALS_GLOBAL_FREQUENCY_CAP_LIMIT.Value);
		}
	}

	public static bool IsInterstitialPossible
	{
		get
		{
			// This is the gate for every interstitial, internal or external. request_interstitial
			// defers the placement again whenever it fails.
			if (!ABVariables.INTERSTITIALS_ENABLED.Value) {
				return false;
			}

			if (IsGlobalInterstitialCappedOut) {
				return false;
			}

			// A pending quit flow returns true before the gameplay and UI checks, so the quit ad
			// is not blocked by the screen the player is on.
			if (s_on_quit_cancelled != null) {
				return true;
			}

			if (GameplayAutomation.IsActive) {
				return false;
			}

			// Blocks while any tutorial runs and for 5 Time.time after a tutorial UI was shown or
			// dismissed.
			if (TutorialManager.is_any_active() || Time.time - UIBase.get_time_show<TutorialBase>() < 5.0f || Time.time - UIBase.get_time_dismiss<TutorialBase>() < 5.0f) {
				return false;
			}

			// Interstitials are only requested while the map screen is the active screen.
			if (!ScreenManager.is_active<ScreenMap>()) {
				return false;
			}

			if (PopupManager.is_any_active()) {
				return false;
			}

			if (LuckyEventManager.SecondsRemaining > 0) {
				return false;
			}

			if (PlayerManager.IsPrestigeOccurring) {
				return false;
			}

			// No ad while the coarse-location permission prompt from check_permissions is
			// outstanding.
			if (s_is_requesting_permission) {
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Persisted timestamp that drives the external cooldown. The displayed, failed and dismissed
	/// listeners push it forward.
	/// </summary>
	public static double LastExternalInterstitialTime
	{
		get { return SaveSystem.get_double(SAVE_KEY_LAST_EXTERNAL_INTERSTITIAL_TIME, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_LAST_EXTERNAL_INTERSTITIAL_TIME, value); }
	}

	/// <summary>
	/// Set on every dismissal, internal or external.
	/// </summary>
	public static double LastInterstitialTime
	{
		get { return SaveSystem.get_double(SAVE_KEY_LAST_INTERSTITIAL_TIME, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_LAST_INTERSTITIAL_TIME, value); }
	}

	public static double LastHouseTapInterstitialTime
	{
		get { return SaveSystem.get_double(SAVE_KEY_LAST_HOUSE_TAP_INTERSTITIAL_TIME, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_LAST_HOUSE_TAP_INTERSTITIAL_TIME, value); }
	}

	public static double LastCurrencyPremiumSpentTime
	{
		get { return SaveSystem.get_double(SAVE_KEY_LAST_CURRENCY_PREMIUM_SPENT_TIME, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_LAST_CURRENCY_PREMIUM_SPENT_TIME, value); }
	}

	/// <summary>
	/// In-memory status that is not saved. LastStatus moves through "Requested", "Displayed",
	/// "Failed" and "Dismissed" as the listeners fire.
	/// </summary>
	public static string LastPlacementName { get; private set; }

	public static string LastStatus { get; private set; }

	public static double SecondsSinceLastExternalInterstitial
	{
		get { return Math.Max(0, Main.CurrentTime - LastExternalInterstitialTime); }
	}

	public static double SecondsSinceLastHouseTapInterstitial
	{
		get { return Math.Max(0, Main.CurrentTime - LastHouseTapInterstitialTime); }
	}

	public static double SecondsSinceLastInterstitial
	{
		get { return Math.Max(0, Main.CurrentTime - LastInterstitialTime); }
	}

	public static double SecondsSinceLastCurrencyPremiumSpent
	{
		get { return Math.Max(0, Main.CurrentTime - LastCurrencyPremiumSpentTime); }
	}

	/// <summary>
	/// Persisted time of the last coarse-location prompt, used by check_permissions to space
	/// prompts apart.
	/// </summary>
	private static double LastCourseLocationRequestTime
	{
		get { return SaveSystem.get_double(SAVE_KEY_LAST_COURSE_LOCATION_REQUEST_TIME, 0.0); }
		set { SaveSystem.set_double(SAVE_KEY_LAST_COURSE_LOCATION_REQUEST_TIME, value); }
	}

	/// <summary>
	/// Lifetime count of coarse-location prompts, compared against MAX_PERMISSION_REQUESTS.
	/// </summary>
	private static int NumCourseLocationRequests
	{
		get { return SaveSystem.get_int(SAVE_KEY_NUM_COARSE_LOCATION_REQUESTS, 0); }
		set { SaveSystem.set_int(SAVE_KEY_NUM_COARSE_LOCATION_REQUESTS, value); }
	}

	public static double SecondsSinceLastCourseLocationRequest
	{
		get { return Math.Max(0, Main.CurrentTime - LastCourseLocationRequestTime); }
	}

	private const string SAVE_KEY_LAST_EXTERNAL_INTERSTITIAL_TIME = "AdManager::LastExternalInterstitialTime";
	private const string SAVE_KEY_LAST_HOUSE_TAP_INTERSTITIAL_TIME = "AdManager::LastHouseTapInterstitialTime";
	private const string SAVE_KEY_LAST_COURSE_LOCATION_REQUEST_TIME = "AdManager::LastCourseLocationRequestTime";
	private const string SAVE_KEY_LAST_INTERSTITIAL_TIME = "AdManager::LastInterstitialTime";
	private const string SAVE_KEY_LAST_CURRENCY_PREMIUM_SPENT_TIME = "AdManager::LastCurrencyPremiumSpentTime";
	private const string SAVE_KEY_GLOBAL_FREQUENCY_CAP_TIMES_SHOWN = "AdManager::GlobalFrequencyCapTimesShown";
	private const string SAVE_KEY_GLOBAL_FREQUENCY_CAP_TIME = "AdManager::GlobalFrequencyCapTime";
	private const string SAVE_KEY_EXTERNAL_FREQUENCY_CAP_TIMES_SHOWN = "AdManager::ExternalFrequencyCapTimesShown";
	private const string SAVE_KEY_EXTERNAL_FREQUENCY_CAP_TIME = "AdManager::ExternalFrequencyCapTime";
	private const string SAVE_KEY_NUM_COARSE_LOCATION_REQUESTS = "AdManager::NumCorseLocationRequests";
	/// <summary>
	/// At most two coarse-location prompts are ever made per saved profile.
	/// </summary>
	private const int MAX_PERMISSION_REQUESTS = 2;

	/// <summary>
	/// Providers whose name starts with this string skip the external cooldown check in
	/// on_interstitial_loaded_listener.
	/// </summary>
	private const string INTERNAL = "Internal";
	/// <summary>
	/// Appended to the placement name from EnumCache to form an alias. A name X becomes X_Internal
	/// or X_External_Internal, and these are the names the ad system is asked to cache and show.
	/// </summary>
	private const string PLACEMENT_PREFIX_INTERNAL_ONLY = "_Internal";
	private const string PLACEMENT_PREFIX_EXTERNAL_INTERNAL = "_External_Internal";

	/// <summary>
	/// Alias used for the Debug placement, the debug force-show and the banner.
	/// </summary>
	private const string PLACEMENT_ALIAS_DEFAULT = "default";

	/// <summary>
	/// Quit-flow callback. While it is non-null, IsInterstitialPossible and
	/// IsExternalInterstitialPossible skip their later checks. It is cleared only when the
	/// quit-cancelled event fires.
	/// </summary>
	private static Action s_on_quit_cancelled                                                            = null;

	/// <summary>
	/// Handle shared by every queue_interstitial call and passed by reference to wait_to_call.
	/// </summary>
	private static Coroutine s_coroutine_request                                                         = null;

	/// <summary>
	/// Alias of the interstitial currently on screen. It is set on display and cleared on dismiss,
	/// and it pauses idle counting while set.
	/// </summary>
	private static string s_active_placement_alias                                                       = null;

	private static float s_idle_counter                                                                  = 0.0f;

	private static bool s_is_requesting_permission                                                       = false;

	/// <summary>
	/// Aliases requested but not yet displayed. The loaded listener shows an ad only if its alias
	/// is here. List.Remove drops one occurrence, so a placement requested twice leaves one entry
	/// behind.
	/// </summary>
	private static List<string> s_pending_placement_aliases                                              = new List<string>(3);

	/// <summary>
	/// Per placement, whether external ads are allowed. The lambdas read the A/B variables at call
	/// time, not at startup. A placement missing from this table always gets the internal-only
	/// alias.
	/// </summary>
	private static Dictionary<InterstitialPlacement, Func<bool>> s_external_interstitial_active_table    = new Dictionary<InterstitialPlacement, Func<bool>>()
	{
		{ InterstitialPlacement.Debug,                         () => { return DebugManager.IsDebugBuild; } },
		{ InterstitialPlacement.AdvisorSwap,                   () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_SWAP_ADVISOR.Value; } },
		{ InterstitialPlacement.BuyHouse,                      () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_BUY_HOUSE.Value; } },
		{ InterstitialPlacement.GameStart,                     () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_GAME_START.Value; } },
		{ InterstitialPlacement.GameQuit,                      () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_GAME_QUIT.Value; } },
		{ InterstitialPlacement.Idle,                          () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_IDLE.Value; } },
		{ InterstitialPlacement.LuckyEventAdDeclined,          () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_AD_DECLINED.Value; } },
		{ InterstitialPlacement.LuckyEventLumpSum,             () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_LUMP_SUM.Value; } },
		{ InterstitialPlacement.LuckyEventTimer,               () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_TIMER.Value; } },
		{ InterstitialPlacement.PopupAdvisorGachaDismiss,      () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_ADVISOR_GACHA_DISMISS.Value; } },
		{ InterstitialPlacement.PopupConfirmationPremiumDismiss, () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_CONFIRMATION_DISMISS.Value; } },
		{ InterstitialPlacement.PopupNotEnoughCurrencyDismiss, () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_NOT_ENOUGH_CURRENCY_DISMISS.Value; } },
		{ InterstitialPlacement.PopupProfitBoostDismiss,       () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_PROFIT_BOOST_DISMISS.Value; } },
		{ InterstitialPlacement.PopupRebuildDismiss,           () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_REBUILD_DISMISS.Value; } },
		{ InterstitialPlacement.ScreenMapShow,                 () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_SCREEN_MAP_SHOW.Value; } },
		{ InterstitialPlacement.ToastHouse,                    () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_TOAST_HOUSE.Value; } },
		{ InterstitialPlacement.ToastLuckyEvent,               () => { return ABVariables.INTERSTITIALS_EXTERNAL_AVAILABLE_TOAST_LUCKY_EVENT.Value; } },
	};

	/// <summary>
	/// Filled in setup with one closure per placement. Each closure recomputes the alias when a
	/// request is made, so the cooldown and cap state at request time decides internal versus
	/// external.
	/// </summary>
	private static Dictionary<InterstitialPlacement, Func<string>> s_interstitial_placement_alias_table  = new Dictionary<InterstitialPlacement, Func<string>>(30);

	/// <summary>
	/// Conditional attributes remove calls to this method unless DEBUG or UNITY_EDITOR is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_skip_external_interstitial_cooldown()
	{
		// Moves the last external time back by the base cooldown. This clears the ramped cooldown
		// whenever the ramped value is not above the base.
		LastExternalInterstitialTime = Main.CurrentTime - ABVariables.INTERSTITIALS_COOLDOWN_EXTERNAL.Value;
	}

	[System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_skip_global_frequency_cap_cooldown()
	{
		// Setting the window end to now makes the remaining time 0, so the cap stops applying
		// until the next dismissal opens a new window.
		GlobalFrequencyCapTime = Main.CurrentTime;
	}

	[System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_skip_external_frequency_cap_cooldown()
	{
		ExternalFrequencyCapTime = Main.CurrentTime;
	}

	[System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_force_show_interstitial()
	{
		AdSystem.show_interstitial(PLACEMENT_ALIAS_DEFAULT);
	}

	public static void setup()
	{
		// If subscribing or the first permission check throws, the resume listener is removed and
		// setup stops, leaving no banner, interstitials or listeners.
		try {
			SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
			check_permissions();
		} catch (Exception) {
			SessionManager.OnApplicationResumeEvent -= on_application_resume_listener;
			return;
		}

		if (IsBannerAdPossible) {
			// Any position value other than "Top" puts the banner at the bottom.
			AdSystem.banner_position = (ABVariables.BANNER_ADS_POSITION.Value == "Top") ? AdSystemBannerPosition.Top : AdSystemBannerPosition.Bottom;
			AdSystem.enable_banner(PLACEMENT_ALIAS_DEFAULT);
		}

		// With interstitials disabled, setup stops here after the banner step. No ad listeners are
		// added and the idle coroutine is never started.
		if (!ABVariables.INTERSTITIALS_ENABLED.Value) {
			return;
		}

		try {
			AdSystem.quit_interstitial_placement = "GameQuit";

			// request_interstitial depends on the alias table, so it has to be built before
			// add_listeners lets game events queue requests.
			setup_interstitial_placement_alias_table();
			setup_internal_interstitials();
		} catch (Exception) {
			return;
		}

		try {
			// Pre-caches each placement under the alias computed now. An exception here aborts
			// setup before listeners and the coroutine start.
			if (ABVariables.INTERSTITIALS_CACHING_ENABLED.Value) {
				for (int i = 0; i < EnumList.INTERSTITIAL_PLACEMENT.Length; ++i) {
					InterstitialPlacement ip = EnumList.INTERSTITIAL_PLACEMENT[i];

					AdSystem.cache_interstitial(get_placement_alias(ip));
				}
			}
		} catch (Exception) {
			return;
		}

		add_listeners();

		// Started last, once listeners exist, so idle-driven requests go through the full event
		// flow.
		MonoBehaviourSingleton<AdManager>.start_coroutine(interstitial_coroutine());
	}

	public static void show_interstitial_and_quit(Action on_quit_cancelled = null)
	{
		// The callback is stored before the gates run, because the possibility checks treat a
		// non-null value as the quit flow.
		s_on_quit_cancelled = on_quit_cancelled;

		// Any failed gate quits at once, without an ad.
		if (!IsInterstitialPossible || !IsExternalInterstitialPossible || IsExternalInterstitialOnCooldown) {
			quit();
			return;
		}

		if (!ABVariables.INTERSTITIALS_SHOW_TO_OFFERWALL_USERS.Value && Statistics.NumOfferWallsCompleted > 0) {
			quit();
			return;
		}

		Func<bool> func = null;
		// The quit placement also obeys its own A/B availability switch; a placement missing from
		// the table is treated as available here.
		if (s_external_interstitial_active_table.TryGetValue(InterstitialPlacement.GameQuit, out func) && !func()) {
			quit();
			return;
		}

		LastPlacementName = EnumCache.INTERSTITIAL_PLACEMENT[InterstitialPlacement.GameQuit];
		LastStatus        = "Requested";

		// From here AdSystem handles the quit-time ad. If that flow is cancelled,
		// on_interstitial_quit_cancelled_listener runs the stored callback.
		AdSystem.quit_game();
	}

	public static void request_interstitial(InterstitialPlacement placement)
	{
		// A blocked placement is handed back to queue_interstitial, whose deferred action calls
		// this method again, rather than being dropped here.
		if (!IsInterstitialPossible) {
			queue_interstitial(placement);
			return;
		}

		Func<string> func = null;
		if (!s_interstitial_placement_alias_table.TryGetValue(placement, out func) || func == null) {
			return;
		}

		// The alias is chosen now, so the cooldown state at this moment picks internal or
		// external.
		string placement_alias = func();

		// Added before caching so on_interstitial_loaded_listener can find the alias. Resetting
		// the idle counter keeps an idle ad from also firing.
		s_pending_placement_aliases.Add(placement_alias);
		s_idle_counter         = 0.0f;

		LastPlacementName = EnumCache.INTERSTITIAL_PLACEMENT[placement];
		LastStatus        = "Requested";

		// If the cache call reports false, the pending entry is withdrawn and this request shows
		// nothing.
		if (!AdSystem.cache_interstitial(placement_alias)) {
			s_pending_placement_aliases.Remove(placement_alias);
		}
	}

	public override void editor_validate() {}

	private static void cancel_last_interstitial_request()
	{
		// Empties the whole pending list, not just the newest entry, so later loaded events for
		// any earlier request are ignored.
		s_pending_placement_aliases.Clear();
	}

	private static void check_permissions()
	{
		// Amazon builds never prompt for location.
		if (Platforms.IsAmazon) {
			return;
		}

		if (s_is_requesting_permission) {
			// Bail: request already in progress
			return;
		}

		if (!ABVariables.INTERSTITIALS_REQUEST_COARSE_LOCATION.Value) {
			// Bail: disabled
			return;
		}

		// Prompts start one level before external ads unlock. Example: a required level of 5
		// allows prompts from level 4.
		if (PlayerManager.Level < (ABVariables.INTERSTITIALS_REQUIRED_LEVEL_EXTERNAL.Value - 1)) {
			// Bail: not eligible yet
			return;
		}

		if (NumCourseLocationRequests >= MAX_PERMISSION_REQUESTS) {
			// Bail: request limit hit
			return;
		}

		// A second prompt needs 86400 of Main.CurrentTime after the first.
		if (NumCourseLocationRequests > 0 && SecondsSinceLastCourseLocationRequest < 86400.0) {
			// Bail: last request too soon
			return;
		}

		if (DeviceUtilities.is_permission_granted(AndroidDangerousPermissions.ACCESS_COARSE_LOCATION)) {
			// Bail: already have permission
			return;
		}

		if (TutorialManager.is_any_active()) {
			// Bail: in tutorial
			return;
		}

		// Both listeners are removed in on_request_permission_result, whichever answer arrives
		// first.
		NativeUtilitiesCallbackManager.OnRequestPermissionsResultGranted += on_request_permissions_result_granted_listener;
		NativeUtilitiesCallbackManager.OnRequestPermissionsResultDenied += on_request_permissions_result_denied_listener;

		// The count rises before any answer arrives, so an unanswered prompt still uses up one of
		// the two allowed.
		NumCourseLocationRequests++;

		// This flag blocks new interstitials and further prompts until a result event for coarse
		// location clears it.
		s_is_requesting_permission = true;

		DeviceUtilities.check_and_request_permission(AndroidDangerousPermissions.ACCESS_COARSE_LOCATION);
	}

	private static IEnumerator interstitial_coroutine()
	{
		while (true) {
			// The loop runs for the life of the singleton and ticks once per WAIT_FOR_SECOND.
			yield return GameHelperTycoon.WAIT_FOR_SECOND;

			if (Main.IsPaused) {
				continue;
			}

			if (AdSystem.is_interstitial_active() || TapjoyAdapter.IsViewShowing) {
				continue;
			}

			// Idle time is not counted while a request is pending or an ad is on screen.
			if (s_pending_placement_aliases.Count > 0 || s_active_placement_alias != null) {
				continue;
			}

			s_idle_counter++;

			// Example: with an idle cooldown of 90, the ninetieth counted tick resets the counter
			// and queues an Idle placement.
			if (IdleInterstitialSecondsRemaining <= 0.0f) {
				s_idle_counter = 0.0f;
				queue_interstitial(InterstitialPlacement.Idle);
			}
		}
	}

	private static void setup_interstitial_placement_alias_table()
	{
		for (int i = 0; i < EnumList.INTERSTITIAL_PLACEMENT.Length; ++i) {
			InterstitialPlacement placement = EnumList.INTERSTITIAL_PLACEMENT[i];

			// placement is declared inside the loop, so each closure captures its own value rather
			// than the last one.
			s_interstitial_placement_alias_table[placement] = () => { return get_placement_alias(placement); };
		}
	}

	private static void setup_internal_interstitials()
	{
		// InternalInterstitial.setup runs before any waterfall is registered with the adapter.
		InternalInterstitial.setup();
		add_placement(InterstitialPlacement.AdvisorSwap,              ABVariables.INTERSTITIALS_WATERFALL_ADVISOR_SWAP);
		add_placement(InterstitialPlacement.BuyHouse,                 ABVariables.INTERSTITIALS_WATERFALL_BUY_HOUSE);
		add_placement(InterstitialPlacement.GameStart,                ABVariables.INTERSTITIALS_WATERFALL_GAME_START);
		add_placement(InterstitialPlacement.Idle,                     ABVariables.INTERSTITIALS_WATERFALL_IDLE);
		add_placement(InterstitialPlacement.LuckyEventAdDeclined,     ABVariables.INTERSTITIALS_WATERFALL_LUCKY_EVENT_AD_DECLINED);
		add_placement(InterstitialPlacement.LuckyEventLumpSum,        ABVariables.INTERSTITIALS_WATERFALL_LUCKY_EVENT_LUMP_SUM);
		add_placement(InterstitialPlacement.LuckyEventTimer,          ABVariables.INTERSTITIALS_WATERFALL_LUCKY_EVENT_TIMER);
		add_placement(InterstitialPlacement.PopupAdvisorGachaDismiss, ABVariables.INTERSTITIALS_WATERFALL_POPUP_ADVISOR_GACHA_DISMISS);
		add_placement(InterstitialPlacement.PopupConfirmationPremiumDismiss, ABVariables.INTERSTITIALS_WATERFALL_POPUP_CONFIRMATION_DISMISS);
		add_placement(InterstitialPlacement.PopupNotEnoughCurrencyDismiss, ABVariables.INTERSTITIALS_WATERFALL_POPUP_NOT_ENOUGH_CURRENCY_DISMISS);
		add_placement(InterstitialPlacement.PopupProfitBoostDismiss,  ABVariables.INTERSTITIALS_WATERFALL_POPUP_PROFIT_BOOST_DISMISS);
		add_placement(InterstitialPlacement.PopupRebuildDismiss,      ABVariables.INTERSTITIALS_WATERFALL_POPUP_REBUILD_DISMISS);
		add_placement(InterstitialPlacement.ScreenMapShow,            ABVariables.INTERSTITIALS_WATERFALL_SCREEN_MENU_DISMISS);
		add_placement(InterstitialPlacement.ToastHouse,               ABVariables.INTERSTITIALS_WATERFALL_TOAST_HOUSE);
		add_placement(InterstitialPlacement.ToastLuckyEvent,          ABVariables.INTERSTITIALS_WATERFALL_TOAST_LUCKY_EVENT);
	}

	private static void add_placement(InterstitialPlacement placement, ABVariableString abv)
	{
		// The A/B string is split on commas with no trimming. Example: "A,B" gives ["A", "B"],
		// while "A, B" keeps the leading space in " B".
		InternalInterstitialAdapter.add_placement(EnumCache.INTERSTITIAL_PLACEMENT[placement], abv.Value.Split(','));
	}

	private static string get_placement_alias(InterstitialPlacement placement)
	{
		// Debug always maps to "default" and skips every gate.
		if (placement == InterstitialPlacement.Debug) {
			return PLACEMENT_ALIAS_DEFAULT;
		}

		Func<bool> func;

		bool is_cooldown_active = IsExternalInterstitialOnCooldown;

		// When GameStart is set not to obey the cooldown, only the cooldown is lifted; caps and
		// the other external gates still apply.
		if (!ABVariables.INTERSTITIALS_GAME_START_OBEY_COOLDOWN.Value && placement == InterstitialPlacement.GameStart) {
			is_cooldown_active = false;
		}

		bool should_block_interstitial = false;

		// Players who have completed an offer wall get internal-only aliases unless the A/B switch
		// allows them external ads.
		if (!ABVariables.INTERSTITIALS_SHOW_TO_OFFERWALL_USERS.Value && Statistics.NumOfferWallsCompleted > 0) {
			should_block_interstitial = true;
		}

		// External is chosen only if every gate passes and the placement's entry in the
		// availability table returns true; otherwise the internal-only alias is used.
		if (!should_block_interstitial && !is_cooldown_active && IsExternalInterstitialPossible && s_external_interstitial_active_table.TryGetValue(placement, out func) && func()) {
			return get_external_internal_placement(EnumCache.INTERSTITIAL_PLACEMENT[placement]);
		}

		return get_internal_placement(EnumCache.INTERSTITIAL_PLACEMENT[placement]);
	}

	private static string get_internal_placement(string base_placement)
	{
		return base_placement + PLACEMENT_PREFIX_INTERNAL_ONLY;
	}

	private static string get_external_internal_placement(string base_placement)
	{
		return base_placement + PLACEMENT_PREFIX_EXTERNAL_INTERNAL;
	}

	private static void add_listeners()
	{
		// Subscribed once from setup. There is no matching removal in this class, so these
		// listeners stay attached.
		AdSystem.OnInterstitialLoadedEvent                           += on_interstitial_loaded_listener;
		AdSystem.OnInterstitialDisplayedEvent                        += on_interstitial_displayed_listener;
		AdSystem.OnInterstitialFailedEvent                           += on_interstitial_failed_event_listener;
		AdSystem.OnInterstitialDismissedEvent                        += on_interstitial_dismissed_listener;
		AdSystem.OnInterstitialQuitCancelledEvent                    += on_interstitial_quit_cancelled_listener;
		AdvisorManager.on_advisor_activated_event                    += on_advisor_activated_listener;
		BuildingBase.on_building_purchase_event                      += on_building_purchase_listener;
		InputManager.OnTouchResultEvent                              += on_input_listener;
		LuckyEventManager.on_lucky_event_accepted_event              += on_lucky_event_accepted_listener;
		LuckyEventManager.on_lucky_event_complete_event              += on_lucky_event_complete_listener;
		LuckyEventManager.on_lucky_event_expired_event               += on_lucky_event_expired_listener;
		PlayerResource.on_currency_premium_changed_event             += on_currency_premium_changed_listener;
		PopupConfirmationPremium.on_popup_confirmation_premium_decline_event += on_popup_confirmation_premium_decline_listener;
		PopupBase.on_popup_dismiss_event                             += on_popup_dismiss_listener;
		PopupBase.on_popup_show_event                                += on_popup_show_listener;
		PopupRebuild.on_rebuild_decline_event                        += on_rebuild_decline_listener;
		ScreenBase.on_screen_show_event                              += on_screen_show_listener;
		ToastBase.on_toast_click_event                               += on_toast_click_listener;
	}

	private static void queue_interstitial(InterstitialPlacement placement)
	{
		// The lambda captures placement so the deferred call requests the same placement.
		Action action = delegate () {
			request_interstitial(placement);
		};

		MonoBehaviourSingleton<AdManager>.wait_to_call(action, ref s_coroutine_request);
	}

	private static void on_request_permission_result()
	{
		// Unsubscribing here means each prompt gets at most one handled result.
		NativeUtilitiesCallbackManager.OnRequestPermissionsResultGranted -= on_request_permissions_result_granted_listener;
		NativeUtilitiesCallbackManager.OnRequestPermissionsResultDenied -= on_request_permissions_result_denied_listener;

		// Clearing the flag lets interstitials and later permission checks run again.
		s_is_requesting_permission = false;
	}

	private static void on_application_resume_listener(bool is_new_session_on_return)
	{
		// Each resume reruns every permission gate, so the daily spacing and the two-prompt limit
		// apply across sessions.
		check_permissions();
	}

	private static void on_request_permissions_result_granted_listener(AndroidDangerousPermissions permission)
	{
		// Results for other permissions are ignored and leave the prompt state untouched.
		if (permission != AndroidDangerousPermissions.ACCESS_COARSE_LOCATION) {
			return;
		}

		on_request_permission_result();
	}

	private static void on_request_permissions_result_denied_listener(AndroidDangerousPermissions permission)
	{
		if (permission != AndroidDangerousPermissions.ACCESS_COARSE_LOCATION) {
			return;
		}

		on_request_permission_result();
	}

	private static void on_interstitial_loaded_listener(string provider, string placement_alias)
	{
		// Loads from providers not starting with "Internal" are held back while the external
		// cooldown runs. Internal loads pass through.
		if (!provider.StartsWith(INTERNAL) && IsExternalInterstitialOnCooldown) {
			return;
		}

		// Ads cached in setup, or re-cached after a dismissal, load without being shown unless a
		// request has put their alias in the pending list.
		if (s_pending_placement_aliases.Contains(placement_alias)) {
			AdSystem.show_interstitial(placement_alias);
		}
	}

	private static void on_interstitial_displayed_listener(string provider, string placement_alias)
	{
		LastStatus = "Displayed";

		s_pending_placement_aliases.Remove(placement_alias);
		s_active_placement_alias = placement_alias;
		// Any display, internal or external, restarts the external cooldown one unit ahead of now.
		// Max keeps a later value already stored.
		LastExternalInterstitialTime = Math.Max(LastExternalInterstitialTime, Main.CurrentTime + 1);
	}

	private static void on_interstitial_failed_event_listener(string provider, string placement_alias)
	{
		LastStatus = "Failed";

		s_pending_placement_aliases.Remove(placement_alias);

		// Failures from the internal provider leave the external cooldown untouched. External
		// failures restart it so a failing network is not retried at once.
		if (provider.Contains("InternalInterstitial")) {
			return;
		}

		LastExternalInterstitialTime = Math.Max(LastExternalInterstitialTime, Main.CurrentTime + 1);
	}

	private static void on_interstitial_dismissed_listener(string provider, string placement_alias)
	{
		LastStatus = "Dismissed";

		s_active_placement_alias = null;

		if (!provider.Contains("InternalInterstitial")) {
			// Only non-internal providers restart the external cooldown and count toward the
			// external cap.
			LastExternalInterstitialTime = Math.Max(LastExternalInterstitialTime, Main.CurrentTime + 1);

			// A cap time of zero or less turns counting off.
			if (ABVariables.INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_TIME.Value > 0.0f) {
				if (ExternalFrequencyCapSecondsRemaining > 0) {
					ExternalFrequencyCapInterstitialsShownCount++;
				} else {
					// Example: with a cap time of 3600, a dismissal at 1000 opens a window ending
					// at 4600 with count 1. One at 2000 raises the count to 2. One at 5000 opens a
					// new window ending at 8600 with count 1.
					ExternalFrequencyCapTime = Main.CurrentTime + ABVariables.INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_TIME.Value;
					ExternalFrequencyCapInterstitialsShownCount = 1;
				}
			}
		}

		LastInterstitialTime = Main.CurrentTime;

		// Same windowing as the external cap, but every dismissal counts.
		if (ABVariables.INTERSTITIALS_GLOBAL_FREQUENCY_CAP_TIME.Value > 0.0f) {
			if (GlobalFrequencyCapSecondsRemaining > 0) {
				GlobalFrequencyCapInterstitialsShownCount++;
			} else {
				GlobalFrequencyCapTime = Main.CurrentTime + ABVariables.INTERSTITIALS_GLOBAL_FREQUENCY_CAP_TIME.Value;
				GlobalFrequencyCapInterstitialsShownCount = 1;
			}
		}

		if (ABVariables.INTERSTITIALS_CACHING_ENABLED.Value) {
			// The same alias is re-cached so the next request may find an ad already loaded.
			AdSystem.cache_interstitial(placement_alias);
		}
	}

	private static void on_interstitial_quit_cancelled_listener()
	{
		if (s_on_quit_cancelled != null) {
			// The callback runs once and is then cleared, which also ends the quit-flow bypass in
			// the possibility checks.
			s_on_quit_cancelled();
			s_on_quit_cancelled = null;
		}
	}

	// Listeners

	private static void on_advisor_activated_listener(LineageType lineage_type, int slot, AdvisorBase new_advisor, AdvisorBase old_advisor)
	{
		// Only a swap, where a previous advisor existed, queues an ad; filling an empty slot does
		// not.
		if (old_advisor != null) {
			queue_interstitial(InterstitialPlacement.AdvisorSwap);
		}
	}

	private static void on_building_purchase_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
	{
		if (building.BuildingType == BuildingType.House) {
			queue_interstitial(InterstitialPlacement.BuyHouse);
		}
	}

	private static void on_lucky_event_accepted_listener(LuckyEvent lucky_event)
	{
		// Both checks are independent, so one accepted event can queue two placements.
		if (lucky_event.IsInstant) {
			queue_interstitial(InterstitialPlacement.LuckyEventLumpSum);
		}

		if (lucky_event.DoublingType == LuckyEventDoubling.IncentVideo && !lucky_event.IsIncentivized) {
			queue_interstitial(InterstitialPlacement.LuckyEventAdDeclined);
		}
	}

	private static void on_lucky_event_complete_listener(LuckyEventTimedEffect lucky_event_effect)
	{
		queue_interstitial(InterstitialPlacement.LuckyEventTimer);
	}

	private static void on_lucky_event_expired_listener(LuckyEvent lucky_event)
	{
		queue_interstitial(InterstitialPlacement.LuckyEventTimer);
	}

	private static void on_currency_premium_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
	{
		// Only spending, a negative delta, is recorded; gains are ignored.
		if (delta < 0) {
			LastCurrencyPremiumSpentTime = Main.CurrentTime;
		}
	}

	private static void on_popup_confirmation_premium_decline_listener()
	{
		queue_interstitial(InterstitialPlacement.PopupConfirmationPremiumDismiss);
	}

	private static void on_popup_dismiss_listener(PopupBase popup)
	{
		if (popup is PopupAdvisorGacha) {
			queue_interstitial(InterstitialPlacement.PopupAdvisorGachaDismiss);
		} else if (popup is PopupNotEnoughCurrency) {
			queue_interstitial(InterstitialPlacement.PopupNotEnoughCurrencyDismiss);
		} else if (popup is PopupOfflineIncome) {
			queue_interstitial(InterstitialPlacement.GameStart);
		} else if (popup is PopupProfitBoost) {
			// The profit-boost popup queues an ad only when the active lineage's boost is
			// expiring.
			if (ProfitBoostManager.is_expiring(KingdomManager.ActiveLineage)) {
				queue_interstitial(InterstitialPlacement.PopupProfitBoostDismiss);
			}
		}
	}

	private static void on_popup_show_listener(PopupBase popup)
	{
		if (popup is PopupLuckyEvent) {
			queue_interstitial(InterstitialPlacement.ToastLuckyEvent);
		}
	}

	private static void on_screen_show_listener(ScreenBase screen)
	{
		// Any screen other than ScreenMap queues the ScreenMapShow placement.
		// IsInterstitialPossible then holds it until the map is active again.
		if (!(screen is ScreenMap)) {
			queue_interstitial(InterstitialPlacement.ScreenMapShow);
		}
	}

	private static void on_rebuild_decline_listener()
	{
		queue_interstitial(InterstitialPlacement.PopupRebuildDismiss);
	}

	private static void on_toast_click_listener(ToastBase toast)
	{
		if (toast is ToastHouse) {
			queue_interstitial(InterstitialPlacement.ToastHouse);
		}
	}

	private static void on_input_listener(List<TouchResult> touch_result)
	{
		// Any touch restarts the idle countdown.
		s_idle_counter = 0.0f;
	}

	private static void quit()
	{
		Application.Quit();
	}
}
