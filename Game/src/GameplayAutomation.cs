/*
 * Drives the game without a player by feeding simulated touches through UICamera.DebugTouch. One
 * logic loop started by start() picks a single target per pass in priority order: an active
 * tutorial, then the active popup, then any screen other than the map, and otherwise map work such
 * as toasts, HUD buttons, building upgrades and house taps. Each handler looks for the button
 * wired to a chosen handler method, waits for its screen position to settle and presses it, then
 * usually dismisses the UI. Shared static state carries random product and player-resource wishes
 * between passes. These wishes are drawn by weight, steer which menus and screens get opened, and
 * are cleared by event listeners when a purchase or spend happens. stop(), quitting, or any logged
 * error that is not a plain log or warning ends the loop and detaches every listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using IntegerTypes;
using UnityEngine;

/// <summary>
/// Uses global method listeners to pilot the game from a client's perspective.
/// </summary>
public class GameplayAutomation : MonoBehaviourSingleton<GameplayAutomation>
{
	//--------------------------------------------------------------------------
	// CONSTANTS
	//--------------------------------------------------------------------------
	private const float DELAY_HEARTBEAT          = 0.2f;
	private const float POLL_RATE                = 0.2f;
	/// <summary>
	/// Minimum time, in the units of Main.CurrentTime, after a wished resource was last spent
	/// before select_player_resource_coroutine draws another.
	/// </summary>
	private const float COOLDOWN_PLAYER_RESOURCE = 60f;
	private const float DELAY_POPUP_DISMISS      = 1f;
	/// <summary>
	/// Minimum time, in the units of Main.CurrentTime, after the last purchase of any product
	/// before select_purchase_coroutine draws a new product wish.
	/// </summary>
	private const float COOLDOWN_PRODUCT         = 60f;
	private const float DELAY_SCREEN_DISMISS     = 1f;

	//--------------------------------------------------------------------------
	// PUBLIC
	//--------------------------------------------------------------------------
	public static bool IsActive
	{
		// True from start() until stop(). logic_coroutine only checks it at the top of each pass,
		// so clearing it ends the loop at the next iteration and not in the middle of an action
		// already running.
		get;
		private set;
	}

	public bool Active { get { return IsActive; } }
	/// <summary>
	/// When false, click_button_coroutine skips the trailing dismiss press that otherwise follows
	/// each popup or screen interaction.
	/// </summary>
	public bool DismissUI { get; set; } = true;
	/// <summary>
	/// When false, screen_map_coroutine never looks for an upgradable socket. It goes straight to
	/// the best-income kingdom and the house taps.
	/// </summary>
	public bool BuyUpgrades { get; set; } = true;
	public AutomationStrategy Strategy { get; set; }
	/// <summary>
	/// Passed to PlayerManager.is_prestige_premature on the prestige screen. A value of zero or
	/// below turns automated prestige off entirely.
	/// </summary>
	public double PrestigeThreshold { get; set; } = 1d;
	/// <summary>
	/// Only its sign is read here. Any positive value lets screen_map_coroutine tap the house
	/// socket, and zero or below disables those taps.
	/// </summary>
	public float TapRate { get; set; } = 5f;

	/// <summary>
	/// Because of these Conditional attributes, calls to start() are compiled only in builds that
	/// define DEBUG or UNITY_EDITOR. In other builds the call sites vanish and automation cannot
	/// begin.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void start()
	{
		// Guards against a second logic loop running alongside the first.
		if (IsActive)
		  return;

		IsActive = true;
		// Set together with IsActive so that any in-app purchase the loop triggers takes
		// IAPManager's debug bypass path. stop() resets it.
		IAPManager.DebugBypassIAP = true;
		// Awake keeps the singleton object inactive, and it is only enabled here.
		MonoBehaviourSingleton<GameplayAutomation>.Data.gameObject.SetActive(true);
		add_listeners();
		// The loop starts last, after the listeners are attached, so a popup or screen shown on
		// its first pass already arms s_yield_ui_show.
		start_coroutine(logic_coroutine());
		return;
	}

	public static void stop()
	{
		// There is no IsActive guard, so repeated calls from the quit and error listeners just
		// repeat the same resets. In C#, removing a handler that is not attached has no effect.
		IsActive = false;
		IAPManager.DebugBypassIAP = false;
		MonoBehaviourSingleton<GameplayAutomation>.Data.gameObject.SetActive(false);
		remove_listeners();
		return;
	}

	public override void editor_validate()
	{
	}

	//--------------------------------------------------------------------------
	// PRIVATE
	//--------------------------------------------------------------------------
	private static void add_listeners()
	{
		// Detaching first means a second add_listeners call cannot leave a handler subscribed
		// twice, which would make it run twice per event.
		remove_listeners();
		ErrorManager.on_error_enqueue_event    += on_error_enqueue_listener;
		// All four resource events share one handler, and that handler filters by the currently
		// wished resource type.
		PlayerResource.on_crate_key_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_currency_gold_empire_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_currency_prestige_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_token_changed_event += on_player_resource_changed_listener;
		PopupBase.on_popup_show_event          += on_popup_show_listener;
		ProductBase.on_product_purchased_event += on_product_purchased_listener;
		ScreenBase.on_screen_show_event        += on_screen_show_listener;
		SessionManager.OnApplicationQuitEvent  += on_application_quit_listener;
		return;
	}

	private static void remove_listeners()
	{
		ErrorManager.on_error_enqueue_event -= on_error_enqueue_listener;
		PlayerResource.on_crate_key_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_gold_empire_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_prestige_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_token_changed_event -= on_player_resource_changed_listener;
		PopupBase.on_popup_show_event -= on_popup_show_listener;
		ProductBase.on_product_purchased_event -= on_product_purchased_listener;
		ScreenBase.on_screen_show_event -= on_screen_show_listener;
		SessionManager.OnApplicationQuitEvent -= on_application_quit_listener;
		return;
	}

	/// <summary>
	/// Returns every UIButton under script, including ones on inactive objects. The array is cached
	/// per script, so repeated passes over the same popup or screen skip the hierarchy search. A
	/// null script yields null, which callers treat as nothing to press.
	/// </summary>
	private static UIButton[] get_buttons(MonoBehaviour script)
	{
		if (script == null)
		  return null;

		UIButton[] buttons = null;

		// An empty cached array is not trusted and the search runs again. This lets a UI whose
		// buttons appear late be picked up by the polling in click_button_coroutine.
		if (s_buttons.TryGetValue(script, out buttons) && buttons.Length > 0)
		  return buttons;

		buttons = script.GetComponentsInChildren<UIButton>(true);

		// Tutorial buttons are never cached, so each call sees the tutorial's current set.
		if (!(script is TutorialBase))
		  s_buttons[script] = buttons;

		return buttons;
	}

	/// <summary>
	/// Presses buttons that belong to script. With no action, every visible button is pressed in
	/// random order. With an action, only buttons wired to that handler (and, when parent is given,
	/// lying under a component of that type) are candidates, and the first available one is
	/// pressed. A button wired to the UI's own on_dismiss_click is held back and pressed last,
	/// after half a second, only if the UI is still showing and both use_dismiss and DismissUI are
	/// true.
	/// </summary>
	private static IEnumerator click_button_coroutine(MonoBehaviour script, System.Action action = null, System.Type parent = null, bool use_dismiss = true)
	{
		// Bails out while an earlier simulated touch is still pending in UICamera.DebugTouch. The
		// other coroutines here make the same check so that touches are not stacked.
		if (script == null || UICamera.DebugTouch != null)
		  yield break;

		UIButton button_dismiss = null;
		UIBase ui_base = script as UIBase;
		// Waits for a just-shown popup or screen to accept input before scanning it.
		yield return start_coroutine(ui_show_coroutine(ui_base));

		UIButton[] buttons = get_buttons(script);
		// Gives the UI up to 5 seconds, polled every 0.1 s, to produce any buttons. That is
		// roughly 50 empty polls before the loop gives up with whatever get_buttons last returned.
		float button_timer = 5f;

		while (button_timer > 0f && (buttons == null || buttons.Length == 0))
		{
			if (script == null)
			  yield break;

			yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
			button_timer -= 0.1f;

			buttons = get_buttons(script);
		}

		// Only a null result ends here. An empty array lets the loop run zero times, and the later
		// dismiss call then receives a null button and returns at once.
		if (buttons == null)
		  yield break;

		// Shuffling varies which of several equal buttons gets pressed from pass to pass.
		buttons.shuffle();

		for (int i = 0; i < buttons.Length; i++)
		{
			if (script == null)
			  yield break;

			UIButton button = buttons[i];

			// Destroyed or off-screen buttons are skipped rather than pressed at a clamped screen
			// edge.
			if (button == null || !button.IsOnScreen)
			  continue;

			if (ui_base != null)
			{
				// The dismiss button is remembered instead of pressed, so it cannot close the UI
				// before the wanted action runs.
				if (UIHelper.has_action(button, ui_base.on_dismiss_click))
				{
					button_dismiss = button;
					continue;
				}
			}

			if (action != null)
			{
				if (!UIHelper.has_action(button, action))
				  continue;

				// parent narrows the candidates to buttons lying under a component of the given
				// type.
				if (parent != null && button.GetComponentInParent(parent) == null)
				  continue;

				// Gives a matching but unavailable button one half-second grace period. If it is
				// still unavailable afterwards, it is not treated as the target: it drops to the
				// general press below and the scan continues.
				if (!button.IsAvailable)
				  yield return GameHelperTycoon.WAIT_FOR_HALF_SECOND;

				if (button.IsAvailable)
				{
					yield return start_coroutine(click_button_coroutine(button));
					// Stops after the one targeted press, and this also skips the dismiss step.
					yield break;
				}
			}

			// Reached for every visible non-dismiss button when no action was given.
			yield return start_coroutine(click_button_coroutine(button));
		}

		// Scripts that are not UIBase never get a dismiss press.
		if (ui_base == null || !use_dismiss || !Data.DismissUI)
		  yield break;

		yield return GameHelperTycoon.WAIT_FOR_HALF_SECOND;

		// Checked again after the half-second wait, because the buttons already pressed may have
		// closed the UI.
		if (ui_base != null && ui_base.IsShowing)
		  yield return start_coroutine(click_button_coroutine(button_dismiss));

		yield break;
	}

	/// <summary>
	/// Simulates one or more taps at the centre of the button's collider through
	/// UICamera.DebugTouch. The button needs an active game object and either a BoxCollider2D or a
	/// BoxCollider; with neither collider nothing happens.
	/// </summary>
	private static IEnumerator click_button_coroutine(UIButton button)
	{
		if (button == null || UICamera.DebugTouch != null || !button.gameObject.activeInHierarchy)
		  yield break;

		BoxCollider2D colldier_2D = button.gameObject.GetComponent<BoxCollider2D>();
		BoxCollider colldier_3D   = null;

		if (colldier_2D == null)
		  colldier_3D = button.gameObject.GetComponent<BoxCollider>();

		if (colldier_2D == null && colldier_3D == null)
		  yield break;

		// Map layers are projected through the 3D UI camera, the UI layer through the 2D one, and
		// every other layer through Main.Camera.
		Camera camera = Main.Camera;
		int layer     = button.gameObject.layer;

		if (layer == LayerDefinitions.Map || layer == LayerDefinitions.MapSelected)
		  camera = UIManager.Camera3D;
		else if (layer == LayerDefinitions.UI)
		  camera = UIManager.Camera2D;

		Vector3 screen_position_a = Vector3.zero;
		Vector3 screen_position_b = Vector3.zero;

		// Samples the collider centre one fixed update apart, up to 5 times, and stops once two
		// samples approximately agree. A button that is scrolling or tweening is therefore tapped
		// where it has come to rest. After 5 unequal pairs the latest sample is used anyway.
		for (int i = 0; i < 5; i++)
		{
			// The collider checks are repeated after each wait because Unity's overloaded ==
			// reports a destroyed component as null.
			if (colldier_2D == null && colldier_3D == null)
			  yield break;

			screen_position_a = camera.WorldToScreenPoint(colldier_2D != null ? colldier_2D.bounds.center : colldier_3D.bounds.center);
			yield return GameHelper.WAIT_FOR_FIXED_UPDATE;

			if (colldier_2D == null && colldier_3D == null)
			  yield break;

			screen_position_b = camera.WorldToScreenPoint(colldier_2D != null ? colldier_2D.bounds.center : colldier_3D.bounds.center);

			if (MathHelper.approximately(screen_position_a, screen_position_b))
			  break;
		}

		// Clamping keeps the tap inside the screen for a partly off-screen button. For example, a
		// centre at x = -12 on a 1080-pixel-wide screen is tapped at x = 0.
		Vector2 touch_position = new Vector2(Mathf.Clamp(screen_position_b.x, 0f, Screen.width), Mathf.Clamp(screen_position_b.y, 0f, Screen.height));

		// Makes s_click_count taps, each held for s_yield_click. With a count of 3, the touch goes
		// Began, wait, Ended, then pauses 0.1 s; this happens twice, and the third tap ends the
		// loop without a trailing pause.
		for (int i = 0; i < s_click_count; i++)
		{
			// A fresh DebugTouch is created per tap, and while it is non-null the other coroutines
			// in the class stand down.
			UICamera.DebugTouch    = new DebugTouch();
			UICamera.DebugTouch.phase    = TouchPhase.Began;
			UICamera.DebugTouch.position = touch_position;

			yield return s_yield_click;

			UICamera.DebugTouch.phase = TouchPhase.Ended;

			// Stops early when PopupManager reports an active popup, so the remaining taps do not
			// land on it.
			if (i == s_click_count - 1 || PopupManager.is_any_active(false))
			  break;

			yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
		}

		// Resets the count so that only the call which set it, the house taps in
		// screen_map_coroutine, repeats. logic_coroutine also resets it each pass.
		s_click_count = 1;
		yield break;
	}

	/// <summary>
	/// Every branch that acts ends with continue, so a single pass handles at most one of tutorial,
	/// popup or screen. Map work only runs when none of them is present.
	/// </summary>
	private static IEnumerator logic_coroutine()
	{
		while (IsActive)
		{
			// Yields one frame first, so a pass that does nothing still returns control to Unity.
			yield return null;

			// Sets the per-pass defaults of a 0.1 s press and a single tap. Map handling overrides
			// them just before it presses.
			s_yield_click = GameHelperTycoon.WAIT_FOR_DECISECOND;
			s_click_count = 1;

			if (UIManager.IsDebugMenuOpen || UICamera.DebugTouch != null)
			  continue;

			TutorialBase tutorial = TutorialManager.debug_get_active();

			if (tutorial != null)
			{
				// First presses whatever buttons the tutorial shows, then handles its focused
				// building or socket.
				yield return start_coroutine(click_button_coroutine(tutorial));
				yield return start_coroutine(tutorial_coroutine(tutorial));
				continue;
			}

			// Only the popup that PopupManager reports as active is handled in this pass.
			PopupBase popup = PopupManager.get_active();

			if (popup != null)
			{
				yield return start_coroutine(popup_coroutine(popup));
				continue;
			}

			ScreenBase screen = ScreenManager.get_active();

			// ScreenMap counts as the base layer, not as a screen to handle and close.
			if (screen != null && !(screen is ScreenMap))
			{
				yield return start_coroutine(screen_coroutine(screen));
				continue;
			}

			ScreenMap screen_map = ScreenManager.get<ScreenMap>();

			if (screen_map == null)
			  continue;

			// While a map scroll started by go_to_kingdom_coroutine is running, or the map's
			// scrollable is still dirty, the pass only waits one second.
			if (s_wait_for_map_timer > 0f || screen_map.IsScrollableDirty)
			{
				yield return GameHelperTycoon.WAIT_FOR_SECOND;
				continue;
			}

			// The order is fixed: new wishes are drawn first, so the toast, HUD and map steps of
			// the same pass can already act on them.
			yield return start_coroutine(select_purchase_coroutine());
			yield return start_coroutine(select_player_resource_coroutine());
			yield return start_coroutine(toast_coroutine());
			yield return start_coroutine(hud_coroutine());
			yield return start_coroutine(screen_map_coroutine(screen_map));
		}

		yield break;
	}

	/// <summary>
	/// Holds the caller while a UI that a show listener just reported still has input disabled,
	/// checking every 0.1 s. It stops waiting when the UI is hidden or when a different tutorial or
	/// popup has become the active one. On exit it clears s_yield_ui_show, so the next call only
	/// waits if another show event arrives.
	/// </summary>
	private static IEnumerator ui_show_coroutine(UIBase ui_base)
	{
		if (ui_base == null)
		{
			s_yield_ui_show = null;
			yield break;
		}

		do
		{
			// Without a pending show event, the body runs once without waiting and the while
			// condition then ends it.
			if (s_yield_ui_show != null)
			  yield return s_yield_ui_show;

			if (ui_base == null || !ui_base.IsShowing)
			  break;

			TutorialBase tutorial = TutorialManager.debug_get_active();

			if (tutorial != null && ui_base != tutorial)
			  break;

			PopupBase popup = PopupManager.get_active();

			if (popup != null && ui_base != popup)
			  break;
		}
		while (s_yield_ui_show != null && ui_base.IsInputDisabled);

		s_yield_ui_show = null;
		yield break;
	}

	private static void on_application_quit_listener()
	{
		stop();
		return;
	}

	/// <summary>
	/// Any error, assert or exception log stops automation. Plain logs and warnings are ignored.
	/// </summary>
	private static void on_error_enqueue_listener(ErrorManager.Error error)
	{
		if (error.LogType == LogType.Log || error.LogType == LogType.Warning)
		  return;

		stop();
		return;
	}

	protected override void Awake()
	{
		base.Awake();
		// The object starts hidden, and start() enables it.
		gameObject.SetActive(false);
		return;
	}

	/// <summary>
	/// Opens the shop from the bottom HUD when a shop or premium IAP product is wished for.
	/// Otherwise it opens the top-HUD menu when a product reached through the menu is wished for or
	/// any notice in MENU_NOTICES is showing. At most one of the two buttons is pressed per call.
	/// </summary>
	private static IEnumerator hud_coroutine()
	{
		if (UICamera.DebugTouch != null)
		  yield break;

		if (is_selected<ProductShop>() || is_selected<ProductIAPCurrencyPremium>())
		{
			yield return start_coroutine(click_button_coroutine(UIManager.HUDBottom, UIManager.HUDBottom.on_shop_click));
			yield break;
		}

		bool is_menu_relevant = is_selected<ProductAdvisorGachaSpin>() || is_selected<ProductCurrencyGoldEmpire>() || is_selected<ProductRewardCrate>();

		// The loop condition stops the scan as soon as one active notice has been found.
		for (int i = 0; i < MENU_NOTICES.Length && !is_menu_relevant; i++)
		{
			if (NoticeManager.is_notice_active(MENU_NOTICES[i]))
			  is_menu_relevant = true;
		}

		if (is_menu_relevant)
		  yield return start_coroutine(click_button_coroutine(UIManager.HUDTop, UIManager.HUDTop.on_menu_click));

		yield break;
	}

	/// <summary>
	/// Presses at most one toast per call, checking the left side, then the right, then the bottom,
	/// and skips any toast still tweening.
	/// </summary>
	private static IEnumerator toast_coroutine()
	{
		if (UICamera.DebugTouch != null)
		  yield break;

		ToastBase toast = UIManager.Toaster.get_toast_active(Toaster.Side.Left);

		// A ToastLuckyEventTimer on the left side is never tapped.
		if (toast != null && !toast.IsTweening && !(toast is ToastLuckyEventTimer))
		{
			yield return start_coroutine(click_button_coroutine(toast, toast.on_click));
			yield break;
		}

		toast = UIManager.Toaster.get_toast_active(Toaster.Side.Right);

		if (toast != null && !toast.IsTweening)
		{
			yield return start_coroutine(click_button_coroutine(toast, toast.on_click));
			yield break;
		}

		toast = UIManager.Toaster.get_toast_active(Toaster.Side.Bottom);

		if (toast != null && !toast.IsTweening)
		{
			// Bottom toasts are tapped only while a festival crate is wished for or a tournament
			// reward is unclaimed.
			if (is_selected<ProductFestivalCrate>() || TournamentManager.get_unclaimed_reward() != null)
			{
				yield return start_coroutine(click_button_coroutine(toast, toast.on_click));
				yield break;
			}
		}

		yield break;
	}

	/// <summary>
	/// Resource counterpart of is_selected&lt;T&gt;(). It is true only for an exact match with the
	/// current resource wish.
	/// </summary>
	private static bool is_selected(PlayerResourceType player_resource_type)
	{
		return s_player_resource_selection != null && s_player_resource_selection.PlayerResourceType == player_resource_type;
	}

	/// <summary>
	/// Draws a resource to spend only when no product wish is pending and COOLDOWN_PLAYER_RESOURCE
	/// has passed since the last spend of a wished resource. cache_weights runs first, so every
	/// entry's weight reflects current amounts before the weighted draw.
	/// </summary>
	private static IEnumerator select_player_resource_coroutine()
	{
		if (s_product_selection != null)
		  yield break;

		// s_player_resource_time only moves when a wished resource is spent. Once the cooldown has
		// passed, a fresh draw therefore replaces the wish on every pass until one is spent.
		if (Main.CurrentTime - s_player_resource_time < COOLDOWN_PLAYER_RESOURCE)
		  yield break;

		WeightedObjectHelper.cache_weights(PLAYER_RESOURCE_WEIGHTS);
		s_player_resource_selection = WeightedObjectHelper.get_random_weighted_entry(PLAYER_RESOURCE_WEIGHTS);
		yield break;
	}

	/// <summary>
	/// Clears the resource wish when that resource drops or is reported with a zero delta, and
	/// restarts its cooldown. Gains and changes to other resources are ignored. For example, with
	/// CrateKey wished, spending one key (delta -1) clears the wish and blocks a new draw for
	/// COOLDOWN_PLAYER_RESOURCE.
	/// </summary>
	private static void on_player_resource_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
	{
		if (delta > 0d || s_player_resource_selection == null || player_resource.PlayerResourceType != s_player_resource_selection.PlayerResourceType)
		  return;

		s_player_resource_time     = Main.CurrentTime;
		s_player_resource_selection = null;
		return;
	}

	/// <summary>
	/// Chooses a handler by the popup's concrete type, in the order checked below. Popups that
	/// match none of them are dismissed.
	/// </summary>
	private static IEnumerator popup_coroutine(PopupBase popup)
	{
		if (popup == null || UICamera.DebugTouch != null)
		  yield break;

		if (popup is PopupAdvisorGacha)
		{
			yield return start_coroutine(popup_advisor_gacha_coroutine(popup as PopupAdvisorGacha));
			yield break;
		}

		if (popup is PopupConfirmation)
		{
			PopupConfirmation popup_confirmation = popup as PopupConfirmation;
			yield return start_coroutine(click_button_coroutine(popup_confirmation, popup_confirmation.on_confirm_click));
			yield break;
		}

		if (popup is PopupConfirmationPremium)
		{
			PopupConfirmationPremium popup_confirmation = popup as PopupConfirmationPremium;
			yield return start_coroutine(click_button_coroutine(popup_confirmation, popup_confirmation.on_confirm_click));
			yield break;
		}

		if (popup is PopupCrateKey)
		{
			PopupCrateKey popup_crate_key = popup as PopupCrateKey;
			yield return start_coroutine(click_button_coroutine(popup_crate_key, popup_crate_key.on_decline_click));
			yield break;
		}

		if (popup is PopupCurrencyGoldEmpireOffer)
		{
			yield return start_coroutine(popup_currency_gold_empire_offer_coroutine(popup as PopupCurrencyGoldEmpireOffer));
			yield break;
		}

		if (popup is PopupDailyGift)
		{
			PopupDailyGift popup_daily_gift = popup as PopupDailyGift;
			yield return start_coroutine(click_button_coroutine(popup_daily_gift, popup_daily_gift.on_collect_click));
			yield break;
		}

		if (popup is PopupFastTravel)
		{
			yield return start_coroutine(popup_fast_travel_coroutine(popup as PopupFastTravel));
			yield break;
		}

		if (popup is PopupFestivalCrates)
		{
			yield return start_coroutine(popup_festival_crates_coroutine(popup as PopupFestivalCrates));
			yield break;
		}

		if (popup is PopupLuckyEvent)
		{
			PopupLuckyEvent popup_lucky_event = popup as PopupLuckyEvent;
			yield return start_coroutine(click_button_coroutine(popup_lucky_event, popup_lucky_event.on_accept_click));
			yield break;
		}

		if (popup is PopupMidasTap)
		{
			PopupMidasTap popup_midas_tap = popup as PopupMidasTap;
			yield return start_coroutine(click_button_coroutine(popup_midas_tap, popup_midas_tap.on_purchase_click));
			yield break;
		}

		if (popup is PopupNotEnoughCurrency)
		{
			PopupNotEnoughCurrency popup_not_enough = popup as PopupNotEnoughCurrency;
			yield return start_coroutine(click_button_coroutine(popup_not_enough, popup_not_enough.on_get_premium_click));
			yield break;
		}

		if (popup is PopupNotificationsEnabled)
		{
			PopupNotificationsEnabled popup_notification = popup as PopupNotificationsEnabled;
			yield return start_coroutine(click_button_coroutine(popup_notification, popup_notification.on_collect_click));
			yield break;
		}

		if (popup is PopupNotificationsReminder)
		{
			PopupNotificationsReminder popup_notification = popup as PopupNotificationsReminder;
			yield return start_coroutine(click_button_coroutine(popup_notification, popup_notification.on_confirm_click));
			yield break;
		}

		if (popup is PopupOfflineIncome)
		{
			PopupOfflineIncome popup_offline = popup as PopupOfflineIncome;
			yield return start_coroutine(click_button_coroutine(popup_offline, popup_offline.on_collect_click));
			yield break;
		}

		if (popup is PopupPrestigeConfirmation)
		{
			PopupPrestigeConfirmation popup_prestige = popup as PopupPrestigeConfirmation;

			// Premium prestige is preferred whenever the premium price can be paid.
			if (PlayerResourceManager.has_amount(PlayerManager.PremiumPrestigePrice))
				yield return start_coroutine(click_button_coroutine(popup_prestige, popup_prestige.on_claim_with_premium_currency));
			else
				yield return start_coroutine(click_button_coroutine(popup_prestige, popup_prestige.on_claim_and_reset));

			yield break;
		}

		if (popup is PopupProductPack)
		{
			WidgetProductPack widget = popup.GetComponentInChildren<WidgetProductPack>(true);
			// parent restricts the match to buttons under the pack widget.
			yield return start_coroutine(click_button_coroutine(popup, widget.on_purchase_click, typeof(WidgetProductPack)));
		}

		if (popup is PopupProfitBoost)
		{
			PopupProfitBoost popup_profit = popup as PopupProfitBoost;
			yield return start_coroutine(click_button_coroutine(popup_profit, popup_profit.on_purchase_click));
			yield break;
		}

		if (popup is PopupReward)
		{
			PopupReward popup_reward = popup as PopupReward;
			yield return start_coroutine(click_button_coroutine(popup_reward, popup_reward.on_claim_click));
			yield break;
		}

		if (popup is PopupRewardVault)
		{
			PopupRewardVault popup_reward_vault = popup as PopupRewardVault;
			yield return start_coroutine(click_button_coroutine(popup_reward_vault, popup_reward_vault.on_collect_click));
		}

		if (popup is PopupVideoVIP)
		{
			PopupVideoVIP popup_vip = popup as PopupVideoVIP;
			// Tries the video button and then the claim button, each as a separate search.
			yield return start_coroutine(click_button_coroutine(popup_vip, popup_vip.on_watch_video_click));
			yield return start_coroutine(click_button_coroutine(popup_vip, popup_vip.on_claim_click));
			yield break;
		}

		yield return start_coroutine(click_button_coroutine(popup, popup.on_dismiss_click));
		yield break;
	}

	/// <summary>
	/// Buys at most one spin, from the first widget in the sorted list that qualifies, and then
	/// dismisses the popup.
	/// </summary>
	private static IEnumerator popup_advisor_gacha_coroutine(PopupAdvisorGacha popup)
	{
		if (popup == null || UICamera.DebugTouch != null)
		  yield break;

		WidgetProductAdvisorGachaSpin[] widgets = GameHelper.get_sorted_component_list<WidgetProductAdvisorGachaSpin>(popup);

		for (int i = 0; i < widgets.Length; i++)
		{
			WidgetProductAdvisorGachaSpin widget = widgets[i];
			ProductAdvisorGachaSpin       product = widget.Product;

			// Because && binds tighter than ||, a widget qualifies in three cases: its timed spin
			// is due (time based with no seconds left), it is priced in a gacha token, or an
			// advisor gacha spin is wished for and its tier equals the wished Variant (1 when set
			// by select_variant).
			if (product.IsTimeBased && product.SecondsRemaining <= 0d ||
				(PlayerResourceManager.is_token_gacha(product.Price.PlayerResourceType) || (is_selected<ProductAdvisorGachaSpin>() && (int)product.TierType == s_product_selection.Variant)))
			{
				yield return start_coroutine(click_button_coroutine(widget, widget.on_purchase_click));
				break;
			}
		}

		yield return start_coroutine(click_button_coroutine(popup, popup.on_dismiss_click));
		yield break;
	}

	/// <summary>
	/// With a gold-empire wish, buys the widget whose variant matches. With a premium IAP wish,
	/// presses the IAP widget. Otherwise it drops any product wish and dismisses the popup.
	/// </summary>
	private static IEnumerator popup_currency_gold_empire_offer_coroutine(PopupCurrencyGoldEmpireOffer popup)
	{
		if (popup == null || UICamera.DebugTouch != null)
		  yield break;

		WidgetProductPlayerResource[] widgets = GameHelper.get_sorted_component_list<WidgetProductPlayerResource>(popup);

		if (is_selected<ProductCurrencyGoldEmpire>())
		{
			for (int i = 0; i < widgets.Length; i++)
			{
				WidgetProductPlayerResource widget  = widgets[i];
				ProductCurrencyGoldEmpire   product = widget.Product as ProductCurrencyGoldEmpire;

				if ((int)product.ProductVariant != s_product_selection.Variant)
				  continue;

				// The wish is cleared before the press, so a purchase that does not go through is
				// not retried on the next visit.
				s_product_selection = null;
				yield return start_coroutine(click_button_coroutine(widget, widget.on_purchase_click));
				yield break;
			}
		}

		if (is_selected<ProductIAPCurrencyPremium>())
		{
			WidgetProductIAP widget = popup.GetComponentInChildren<WidgetProductIAP>(true);

			yield return start_coroutine(click_button_coroutine(widget, widget.on_purchase_click));
			yield break;
		}

		s_product_selection = null;
		yield return start_coroutine(click_button_coroutine(popup, popup.on_dismiss_click));
		yield break;
	}

	/// <summary>
	/// Consumes the one-shot lineage or kingdom choice and clears it before pressing; the lineage
	/// choice wins when both are set. With no choice, or no widget for it, the popup is dismissed.
	/// </summary>
	private static IEnumerator popup_fast_travel_coroutine(PopupFastTravel popup)
	{
		if (popup == null || UICamera.DebugTouch != null)
		  yield break;

		if (s_lineage_type_selection != LineageType.Invalid)
		{
			WidgetFastTravelLineage[] widgets = popup.GetComponentsInChildren<WidgetFastTravelLineage>(true);

			for (int i = 0; i < widgets.Length; i++)
			{
				WidgetFastTravelLineage widget = widgets[i];

				if (widget.LineageType == s_lineage_type_selection)
				{
					s_lineage_type_selection = LineageType.Invalid;
					yield return start_coroutine(click_button_coroutine(widget, widget.on_click, typeof(WidgetFastTravelLineage)));
					yield break;
				}
			}
		}

		if (s_kingdom_type_selection != KingdomType.Invalid)
		{
			WidgetFastTravelKingdom[] widgets = popup.GetComponentsInChildren<WidgetFastTravelKingdom>(true);

			for (int i = 0; i < widgets.Length; i++)
			{
				WidgetFastTravelKingdom widget = widgets[i];

				if (widget.KingdomType == s_kingdom_type_selection)
				{
					s_kingdom_type_selection = KingdomType.Invalid;
					yield return start_coroutine(click_button_coroutine(widget, widget.on_click, typeof(WidgetFastTravelKingdom)));
					yield break;
				}
			}
		}

		yield return start_coroutine(click_button_coroutine(popup, popup.on_dismiss_click));
		yield break;
	}

	/// <summary>
	/// A premium IAP wish presses the pack purchase. A festival crate wish presses the widget whose
	/// tier matches Variant (0 or 1 from select_variant). The wish is not cleared here;
	/// on_product_purchased_listener handles that once a matching purchase is reported.
	/// </summary>
	private static IEnumerator popup_festival_crates_coroutine(PopupFestivalCrates popup)
	{
		if (popup == null || UICamera.DebugTouch != null)
		  yield break;

		if (is_selected<ProductIAPCurrencyPremium>())
		{
			WidgetProductPack widget = popup.GetComponentInChildren<WidgetProductPack>(true);
			yield return start_coroutine(click_button_coroutine(popup, widget.on_purchase_click, typeof(WidgetProductIAP)));
			yield break;
		}

		if (is_selected<ProductFestivalCrate>())
		{
			WidgetProductFestivalCrate[] widgets = popup.GetComponentsInChildren<WidgetProductFestivalCrate>(true);

			for (int i = 0; i < widgets.Length; i++)
			{
				WidgetProductFestivalCrate widget  = widgets[i];
				ProductFestivalCrate       product = widget.Product;

				if (product != null && (int)product.TierType == s_product_selection.Variant)
				{
					yield return start_coroutine(click_button_coroutine(widget, widget.on_purchase_click, typeof(WidgetProductFestivalCrate)));
					yield break;
				}
			}
		}

		yield return start_coroutine(click_button_coroutine(popup, popup.on_dismiss_click));
		yield break;
	}

	/// <summary>
	/// Every popup show arms s_yield_ui_show, so the next press waits for the popup to accept
	/// input. Some popups also rewrite the product wish. Running out of crate keys drops a reward
	/// crate wish. Running out of currency switches to a premium IAP wish. A gold-empire offer
	/// shown while nothing gilded can be upgraded wishes for a gold-empire product.
	/// </summary>
	private static void on_popup_show_listener(PopupBase popup)
	{
		s_yield_ui_show = GameHelperTycoon.WAIT_FOR_DECISECOND;

		if (popup is PopupNotEnoughCrateKey && is_selected<ProductRewardCrate>())
		  s_product_selection = null;

		if (popup is PopupNotEnoughCurrency)
		  select_iap();

		if (popup is PopupCurrencyGoldEmpireOffer && !BuildingManager.can_upgrade_anything_gilded())
		  select<ProductCurrencyGoldEmpire>();

		return;
	}

	/// <summary>
	/// Matches when either selection's type is T itself or derives from T. Asking for a base type
	/// such as ProductShop therefore covers any selected type that derives from it.
	/// </summary>
	private static bool is_selected<T>() where T : ProductBase
	{
		if (s_iap_selection == null && s_product_selection == null)
		  return false;

		Type type = typeof(T);

		if (s_iap_selection != null)
		{
			if (s_iap_selection.Type == type || s_iap_selection.Type.IsSubclassOf(type))
			  return true;
		}

		if (s_product_selection != null)
		{
			if (s_product_selection.Type == type || s_product_selection.Type.IsSubclassOf(type))
			  return true;
		}

		return false;
	}

	/// <summary>
	/// Takes the first PRODUCT_WEIGHTS entry whose type is or derives from T. The entry itself
	/// becomes the wish, so the Variant written by select_variant stays on that shared array entry.
	/// If nothing matches, the previous wish is kept and only its variant is re-rolled.
	/// </summary>
	private static void select<T>() where T : ProductBase
	{
		Type type = typeof(T);

		for (int i = 0; i < PRODUCT_WEIGHTS.Length; i++)
		{
			ProductSelection selection = PRODUCT_WEIGHTS[i];

			if (selection.Type == type || selection.Type.IsSubclassOf(type))
			{
				s_product_selection = selection;
				break;
			}
		}

		select_variant();
		return;
	}

	/// <summary>
	/// Creates a fresh selection outside PRODUCT_WEIGHTS with a Variant from 1 to 7, since
	/// Random.Range excludes its integer maximum.
	/// </summary>
	private static void select_iap()
	{
		s_product_selection = new ProductSelection(typeof(ProductIAPCurrencyPremium));
		s_product_selection.Variant = UnityEngine.Random.Range(1, 8);
		return;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the maximum. The ranges are therefore: advisor
	/// gacha always 1, gold empire 1 or 2, festival and reward crate 0 or 1, premium IAP 1 to 7,
	/// shop advisor 40 or 41, and shop soft currency always 10. Types not listed keep their current
	/// Variant, which is -1 for an entry never set.
	/// </summary>
	private static void select_variant()
	{
		if (s_product_selection == null)
		  return;

		if (s_product_selection.Type == typeof(ProductAdvisorGachaSpin))
		  s_product_selection.Variant = UnityEngine.Random.Range(1, 2);

		if (s_product_selection.Type == typeof(ProductCurrencyGoldEmpire))
		  s_product_selection.Variant = UnityEngine.Random.Range(1, 3);

		if (s_product_selection.Type == typeof(ProductFestivalCrate))
		  s_product_selection.Variant = UnityEngine.Random.Range(0, 2);

		if (s_product_selection.Type == typeof(ProductIAPCurrencyPremium))
		  s_product_selection.Variant = UnityEngine.Random.Range(1, 8);

		if (s_product_selection.Type == typeof(ProductRewardCrate))
		  s_product_selection.Variant = UnityEngine.Random.Range(0, 2);

		if (s_product_selection.Type == typeof(ProductShopAdvisor))
		  s_product_selection.Variant = UnityEngine.Random.Range(40, 42);

		if (s_product_selection.Type == typeof(ProductShopCurrencySoft))
		  s_product_selection.Variant = UnityEngine.Random.Range(10, 11);

		return;
	}

	/// <summary>
	/// Draws a new product wish by weight only when none is pending, ProductManager has recorded at
	/// least one purchase, and COOLDOWN_PRODUCT has passed since the last purchase of any product.
	/// </summary>
	private static IEnumerator select_purchase_coroutine()
	{
		if (s_product_selection != null || ProductManager.LastPurchaseTime == 0d)
		  yield break;

		if (Main.CurrentTime - s_purchase_time < COOLDOWN_PRODUCT)
		  yield break;

		WeightedObjectHelper.cache_weights(PRODUCT_WEIGHTS);
		s_product_selection = WeightedObjectHelper.get_random_weighted_entry(PRODUCT_WEIGHTS);

		select_variant();
		yield break;
	}

	private static void on_product_purchased_listener(ProductBase product, ProductSource source)
	{
		// Every purchase restarts the product cooldown, even one that matches no wish.
		s_purchase_time = Main.CurrentTime;

		if (s_iap_selection == null && s_product_selection == null)
		  return;

		Type type = product.GetType();

		if (s_iap_selection != null)
		{
			// A matching IAP wish is cleared, and the method returns before the product wish is
			// checked.
			if (s_iap_selection.Type == type || s_iap_selection.Type.IsSubclassOf(type))
			{
				s_iap_selection = null;
				return;
			}
		}

		if (s_product_selection != null)
		{
			if (s_product_selection.Type == type || s_product_selection.Type.IsSubclassOf(type))
			  s_product_selection = null;
		}

		return;
	}

	/// <summary>
	/// Either opens fast travel with the kingdom stored for popup_fast_travel_coroutine, or scrolls
	/// the map itself. While scrolling, s_wait_for_map_timer serves as a 10-second timeout and also
	/// keeps logic_coroutine's map work paused. The scroll callback, the timeout, or the map screen
	/// hiding sets it back to 0.
	/// </summary>
	private static IEnumerator go_to_kingdom_coroutine(ScreenMap screen, KingdomType kingdom_type, bool use_fast_travel)
	{
		if (kingdom_type == KingdomType.Invalid || screen == null || screen.IsScrollableDirty || UICamera.DebugTouch != null)
		  yield break;

		if (use_fast_travel && PopupFastTravel.IsAvailable)
		{
			s_kingdom_type_selection = kingdom_type;
			yield return start_coroutine(click_button_coroutine(UIManager.HUDBottom, UIManager.HUDBottom.on_fast_travel_click));
			yield break;
		}

		// Set before scroll_to_socket, so a completion callback, however soon it fires, is not
		// overwritten by the timeout value.
		s_wait_for_map_timer = 10f;

		screen.scroll_to_socket(kingdom_type, () => { s_wait_for_map_timer = 0f; });
		yield return UIManager.WAIT_FOR_UI_REFRESH;

		// Polls every 0.1 s, which gives roughly 100 polls before the 10-second timeout ends the
		// wait.
		while (s_wait_for_map_timer > 0f)
		{
			yield return GameHelperTycoon.WAIT_FOR_DECISECOND;
			s_wait_for_map_timer -= 0.1f;

			if (!screen.IsShowing)
			  s_wait_for_map_timer = 0f;
		}

		yield break;
	}

	private static IEnumerator go_to_lineage_coroutine(ScreenMap screen, LineageType lineage_type)
	{
		if (lineage_type == LineageType.Invalid || screen == null || UICamera.DebugTouch != null)
		  yield break;

		if (PopupFastTravel.IsAvailable)
		{
			s_lineage_type_selection = lineage_type;
			yield return start_coroutine(click_button_coroutine(UIManager.HUDBottom, UIManager.HUDBottom.on_fast_travel_click));
			yield break;
		}
	}

	/// <summary>
	/// Dispatches by concrete screen type. Unhandled screens, and a prestige screen with nothing to
	/// buy or prestige, end with a plain dismiss.
	/// </summary>
	private static IEnumerator screen_coroutine(ScreenBase screen)
	{
		if (screen == null || screen is ScreenMap || UICamera.DebugTouch != null)
		  yield break;

		if (screen is ScreenAchievements)
		{
			WidgetScrollableAchievement widget = screen.GetComponentInChildren<WidgetScrollableAchievement>(true);
			yield return start_coroutine(click_button_coroutine(screen, widget.on_click, typeof(WidgetScrollableAchievement)));
			yield break;
		}

		if (screen is ScreenAdvisorGachaSpin)
		{
		  ScreenAdvisorGachaSpin screen_advisor = screen as ScreenAdvisorGachaSpin;
		  yield return start_coroutine(click_button_coroutine(screen, screen_advisor.on_reveal_click));
		  yield break;
		}

		if (screen is ScreenFestivalLauncher)
		{
			yield return start_coroutine(screen_festival_launcher_coroutine(screen as ScreenFestivalLauncher));
			yield break;
		}

		if (screen is ScreenFestivalObjectives)
		{
			yield return start_coroutine(screen_festival_objectives_coroutine(screen as ScreenFestivalObjectives));
			yield break;
		}

		if (screen is ScreenFortuneWheel)
		{
		  ScreenFortuneWheel screen_fortune_wheel = screen as ScreenFortuneWheel;
		  // The video button is tried without the trailing dismiss, so the screen stays open for
		  // the spin that follows.
		  yield return start_coroutine(click_button_coroutine(screen, screen_fortune_wheel.on_watch_video_click, null, false));
		  yield return start_coroutine(click_button_coroutine(screen, screen_fortune_wheel.on_spin_click));
		  yield break;
		}

		if (screen is ScreenGoldEmpire)
		{
			yield return start_coroutine(screen_gold_empire_coroutine(screen as ScreenGoldEmpire));
			yield break;
		}

		if (screen is ScreenMenu)
		{
			yield return start_coroutine(screen_menu_coroutine(screen as ScreenMenu));
			yield break;
		}

		if (screen is ScreenPrestige)
		{
			WidgetScrollablePerk widget_perk = screen.GetComponentInChildren<WidgetScrollablePerk>(true);

			// A perk is bought if one is affordable in the active lineage. Otherwise prestige is
			// used once it is available and not premature by the prestige threshold, and if
			// neither applies the screen falls through to the final dismiss.
			if (PerkManager.is_perk_affordable(KingdomManager.ActiveLineage))
			{
				yield return start_coroutine(click_button_coroutine(screen, widget_perk.on_click, typeof(WidgetScrollablePerk)));
				yield break;
			}

			ScreenPrestige screen_prestige = screen as ScreenPrestige;

			if (Data.PrestigeThreshold > 0d && PlayerManager.is_prestige_available(KingdomManager.ActiveLineage) && !PlayerManager.is_prestige_premature(KingdomManager.ActiveLineage, Data.PrestigeThreshold))
			{
				yield return start_coroutine(click_button_coroutine(screen, screen_prestige.on_prestige_click));
				yield break;
			}
		}

		if (screen is ScreenQuests)
		{
			yield return start_coroutine(screen_quest_coroutine(screen as ScreenQuests));
			yield break;
		}

		if (screen is ScreenRewardCrates)
		{
			yield return start_coroutine(screen_reward_crates_coroutine(screen as ScreenRewardCrates));
			yield break;
		}

		if (screen is ScreenTournamentRewards)
		{
			WidgetTournamentReward widget = screen.GetComponentInChildren<WidgetTournamentReward>(true);
			yield return start_coroutine(click_button_coroutine(screen, widget.on_claim_click, typeof(WidgetTournamentReward)));
			yield break;
		}

		if (screen is ScreenShop)
		{
			yield return start_coroutine(screen_shop_coroutine(screen as ScreenShop));
			yield break;
		}

		yield return start_coroutine(click_button_coroutine(screen, screen.on_dismiss_click));
		yield break;
	}

	private static IEnumerator screen_festival_launcher_coroutine(ScreenFestivalLauncher screen)
	{
		if (screen == null || UICamera.DebugTouch != null)
		  yield break;

		// A festival crate wish leads to festival currency, and otherwise to the objectives
		// screen.
		if (is_selected<ProductFestivalCrate>())
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_currency_festival_click));
			yield break;
		}

		yield return start_coroutine(click_button_coroutine(screen, screen.on_festival_objectives_click));
		yield break;
	}

	private static IEnumerator screen_festival_objectives_coroutine(ScreenFestivalObjectives screen)
	{
		if (screen == null || UICamera.DebugTouch != null)
		  yield break;

		if (is_selected<ProductFestivalCrate>())
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_currency_festival_click));
			yield break;
		}

		// The video and sub-objective claims pass use_dismiss false so the screen stays open. Only
		// the final objective claim may dismiss it.
		yield return start_coroutine(click_button_coroutine(screen, screen.on_watch_video_click, null, false));

		WidgetFestivalSubObjective widget_sub = screen.GetComponentInChildren<WidgetFestivalSubObjective>(true);
		yield return start_coroutine(click_button_coroutine(screen, widget_sub.on_claim_click, typeof(WidgetFestivalSubObjective), false));

		WidgetScrollableFestivalObjective widget = screen.GetComponentInChildren<WidgetScrollableFestivalObjective>(true);
		yield return start_coroutine(click_button_coroutine(screen, widget.on_claim_click, typeof(WidgetScrollableFestivalObjective)));
		yield break;
	}

	private static IEnumerator screen_gold_empire_coroutine(ScreenGoldEmpire screen)
	{
		if (screen == null || UICamera.DebugTouch != null)
		  yield break;

		// scroll_to_affordable is yielded directly, and one more second passes before any buttons
		// are searched.
		yield return screen.scroll_to_affordable();
		yield return GameHelperTycoon.WAIT_FOR_SECOND;

		// Franchise upgrades happen, without dismissing, when gold-empire currency is the resource
		// wish or any gilded upgrade is possible. The advisor claim afterwards is allowed to
		// dismiss.
		if (is_selected(PlayerResourceType.CurrencyGoldEmpire) || BuildingManager.can_upgrade_anything_gilded())
		{
			WidgetGoldEmpireFranchise widget_franchise = screen.GetComponentInChildren<WidgetGoldEmpireFranchise>(true);
			yield return start_coroutine(click_button_coroutine(screen, widget_franchise.on_upgrade_click, typeof(WidgetGoldEmpireFranchise), false));
		}

		WidgetScrollableGoldEmpireKingdom widget = screen.GetComponentInChildren<WidgetScrollableGoldEmpireKingdom>(true);
		yield return start_coroutine(click_button_coroutine(screen, widget.on_advisor_claim_click, typeof(WidgetScrollableGoldEmpireKingdom), true));
		yield break;
	}

	/// <summary>
	/// Works in priority order: an upgradable socket (when BuyUpgrades is on), then moving to the
	/// kingdom with the highest income per second in the active lineage, then tapping that
	/// kingdom's house.
	/// </summary>
	private static IEnumerator screen_map_coroutine(ScreenMap screen)
	{
		if (screen == null || UICamera.DebugTouch != null)
		  yield break;

		// Without BuyUpgrades the socket stays null, and both socket branches below are skipped.
		WidgetMapSocket widget_socket = Data.BuyUpgrades ? screen.get_upgradable_socket(1) : null;

		if (widget_socket != null && widget_socket.IsOnScreen)
		{
			WidgetMapBuildingInfo widget_info = widget_socket.WidgetMapBuildingInfo;

			// A purchased building's info panel must be expanded first, so the socket itself is
			// tapped. A later pass then works the expanded panel.
			if (widget_info != null && !widget_info.IsExpanded && widget_socket.Building.IsPurchased)
			{
				yield return start_coroutine(click_button_coroutine(widget_socket, widget_socket.on_click));
				yield break;
			}

			// Reached for an expanded panel or for a building not yet purchased.
			yield return start_coroutine(widget_map_building_info_coroutine(widget_socket.WidgetMapBuildingInfo));
			yield break;
		}

		if (widget_socket != null && !widget_socket.IsOnScreen)
		{
			// Off-screen upgrade sockets are reached by scrolling, not by fast travel.
			yield return start_coroutine(go_to_kingdom_coroutine(screen, widget_socket.Building.KingdomType, false));
			yield break;
		}

		KingdomType kingdom_type = Statistics.get_max_income_per_second_kingdom_type(KingdomManager.ActiveLineage);

		if (screen.VisibleKingdomType != kingdom_type)
		{
			yield return start_coroutine(go_to_kingdom_coroutine(screen, kingdom_type, true));
			yield break;
		}

		widget_socket = screen.get_socket(BuildingType.House, kingdom_type);

		if (widget_socket != null && widget_socket.IsOnScreen && Data.TapRate > 0f)
		{
			// Sets between 1 and 9 taps (Random.Range excludes 10), which click_button_coroutine
			// consumes and resets.
			s_click_count = UnityEngine.Random.Range(1, 10);
			yield return start_coroutine(click_button_coroutine(widget_socket, widget_socket.on_click));
			yield break;
		}
	}

	/// <summary>
	/// Presses one menu entry per call, using the first matching rule in this order: achievements,
	/// advisors, gold empire, prestige, quests, reward crates, the points notice, then shop. If
	/// none matches, the menu is dismissed. Most rules fire on their notice or on a matching
	/// product or resource wish.
	/// </summary>
	private static IEnumerator screen_menu_coroutine(ScreenMenu screen)
	{
		if (screen == null || UICamera.DebugTouch != null)
		  yield break;

		if (NoticeManager.is_notice_active(NoticeType.Achievements))
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_achievements_click));
			yield break;
		}

		if (NoticeManager.is_notice_active(NoticeType.AdvisorGacha) || is_selected<ProductAdvisorGachaSpin>())
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_advisors_click));
			yield break;
		}

		if (NoticeManager.is_notice_active(NoticeType.GoldEmpire) || is_selected<ProductCurrencyGoldEmpire>() || is_selected(PlayerResourceType.CurrencyGoldEmpire))
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_gold_empire_click));
			yield break;
		}

		if (NoticeManager.is_notice_active(NoticeType.Prestige) || (s_player_resource_selection != null && PlayerResourceManager.is_currency_prestige(s_player_resource_selection.PlayerResourceType)))
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_prestige_click));
			yield break;
		}

		if (NoticeManager.is_notice_active(NoticeType.Quest) || is_selected(PlayerResourceType.TokenQuest) || is_selected(PlayerResourceType.TokenQuestRefresh))
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_quests_click));
			yield break;
		}

		if (NoticeManager.is_any_notice_active(NoticeType.RewardCrate, NoticeType.IronSourcePoints) || is_selected(PlayerResourceType.CrateKey) || is_selected<ProductRewardCrate>())
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_reward_crates_click));
			yield break;
		}

		if (NoticeManager.is_notice_active(NoticeType.TapjoyPoints))
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_tapjoy_click));
			yield break;
		}

		if (is_selected<ProductShop>())
		{
			yield return start_coroutine(click_button_coroutine(screen, screen.on_shop_click));
			yield break;
		}

		yield return start_coroutine(click_button_coroutine(screen, screen.on_dismiss_click));
		yield break;
	}

	/// <summary>
	/// Completes a quest when a quest token is held and refreshes when a refresh token is held,
	/// both without dismissing. A quest or refresh token wish is then dropped, and the collect
	/// press may dismiss the screen.
	/// </summary>
	private static IEnumerator screen_quest_coroutine(ScreenQuests screen)
	{
		if (screen == null || UICamera.DebugTouch != null)
		  yield break;

		if (PlayerResourceManager.has_amount(PlayerResourceType.TokenQuest, 1d))
		{
			WidgetQuest widget = screen.GetComponentInChildren<WidgetQuest>(true);
			yield return start_coroutine(click_button_coroutine(screen, widget.on_complete_click, typeof(WidgetQuest), false));
		}

		if (PlayerResourceManager.has_amount(PlayerResourceType.TokenQuestRefresh, 1d))
		  yield return start_coroutine(click_button_coroutine(screen, screen.on_refresh_click, null, false));

		if (is_selected(PlayerResourceType.TokenQuest) || is_selected(PlayerResourceType.TokenQuestRefresh))
		  s_player_resource_selection = null;

		yield return start_coroutine(click_button_coroutine(screen, screen.on_collect_click));
		yield break;
	}

	/// <summary>
	/// Buys the crate whose tier matches a reward crate wish, without dismissing, then presses the
	/// points button, which may dismiss the screen.
	/// </summary>
	private static IEnumerator screen_reward_crates_coroutine(ScreenRewardCrates screen)
	{
		if (screen == null || UICamera.DebugTouch != null)
		  yield break;

		if (is_selected<ProductRewardCrate>())
		{
			WidgetProductRewardCrate[] widgets = screen.GetComponentsInChildren<WidgetProductRewardCrate>(true);

			for (int i = 0; i < widgets.Length; i++)
			{
				WidgetProductRewardCrate widget  = widgets[i];
				ProductRewardCrate       product = widget.Product;

				if (product != null && (int)product.TierType == s_product_selection.Variant)
				{
					yield return start_coroutine(click_button_coroutine(widget, widget.on_purchase_click, null, false));
					break ;
				}
			}
		}

		yield return start_coroutine(click_button_coroutine(screen, screen.on_iron_source_click));
		yield break;
	}

	/// <summary>
	/// Tabs are switched by calling the screen's handlers directly, not by simulated taps, and a
	/// second passes before widgets are searched. Then the pack, a matching IAP variant or a
	/// matching shop variant is bought. If nothing matches, both wishes are cleared and the shop is
	/// dismissed.
	/// </summary>
	private static IEnumerator screen_shop_coroutine(ScreenShop screen)
	{
		if (screen == null || UICamera.DebugTouch != null)
		  yield break;

		if (is_selected<ProductIAPCurrencyPremium>())
		{
			// A premium IAP wish goes to the pack tab when a pack is available, and otherwise to
			// the plain premium tab.
			if (ProductManager.IsCurrencyPremiumPackAvailable)
			  screen.on_currency_premium_pack_click();
			else
			  screen.on_currency_premium_click();
		}

		if (is_selected<ProductShopAdvisor>())
		  screen.on_adivsors_click();

		if (is_selected<ProductShopCurrencyPrestige>())
		  screen.on_currency_prestige_click();

		if (is_selected<ProductShopCurrencySoft>())
		  screen.on_currency_soft_click();

		if (is_selected<ProductShopIncomeMultiplier>())
		  screen.on_multiplier_click();

		if (is_selected<ProductShopMidasTap>())
		  screen.on_midas_tap_click();

		yield return GameHelperTycoon.WAIT_FOR_SECOND;

		if (is_selected<ProductIAPCurrencyPremium>() && ProductManager.IsCurrencyPremiumPackAvailable)
		{
		  WidgetProductPack widget = screen.GetComponentInChildren<WidgetProductPack>(true);
		  yield return start_coroutine(click_button_coroutine(screen, widget.on_purchase_click, typeof(WidgetProductPack)));
		  yield break;
		}

		if (is_selected<ProductIAPCurrencyPremium>())
		{
			WidgetProductIAP[] widgets = screen.GetComponentsInChildren<WidgetProductIAP>(true);

			for (int i = 0; i < widgets.Length; i++)
			{
				WidgetProductIAP product_widget = widgets[i];
				ProductIAPCurrencyPremium product = product_widget.Product as ProductIAPCurrencyPremium;

				if (product == null || (int)product.ProductVariant != s_product_selection.Variant)
				  continue;

				// Cleared before the press, so a purchase that does not go through is not retried.
				s_product_selection = null;
				yield return start_coroutine(click_button_coroutine(product_widget, product_widget.on_purchase_click, typeof(WidgetProductIAP)));
				yield break;
			}
		}

		if (is_selected<ProductShop>())
		{
			WidgetProductShop[] widgets = screen.GetComponentsInChildren<WidgetProductShop>(true);

			for (int i = 0; i < widgets.Length; i++)
			{
				WidgetProductShop product_widget = widgets[i];
				ProductShop product = product_widget.Product as ProductShop;

				if (product == null || (int)product.ProductVariant != s_product_selection.Variant)
				  continue;

				s_product_selection = null;
				yield return start_coroutine(click_button_coroutine(product_widget, product_widget.on_purchase_click, typeof(WidgetProductShop)));
				yield break;
			}
		}

		s_iap_selection = null;
		s_product_selection = null;

		yield return start_coroutine(click_button_coroutine(screen, screen.on_dismiss_click));
		yield break;
	}

	/// <summary>
	/// For a purchased building, the press is held for a random duration drawn from
	/// CLICK_HOLD_YIELDS, because s_yield_click sets the gap between Began and Ended. An
	/// unpurchased building gets a for-sale press instead.
	/// </summary>
	private static IEnumerator widget_map_building_info_coroutine(WidgetMapBuildingInfo widget)
	{
		if (widget == null || widget.Building == null || UICamera.DebugTouch != null)
		  yield break;

		if (widget.Building.IsPurchased)
		{
			s_yield_click = CLICK_HOLD_YIELDS.get_random_entry();
			yield return start_coroutine(click_button_coroutine(widget, widget.on_press));
			yield break;
		}

		yield return start_coroutine(click_button_coroutine(widget, widget.on_for_sale_click));
		yield break;
	}

	private static void on_screen_show_listener(ScreenBase screen)
	{
		// Any screen show makes the next press wait for that screen to accept input, as popups do.
		s_yield_ui_show = GameHelperTycoon.WAIT_FOR_DECISECOND;
		return;
	}

	/// <summary>
	/// TutorialRewardCrates08 is closed directly rather than tapped. Otherwise the tutorial's
	/// focused building info is worked, then its focused map socket, and with neither, its buttons
	/// are pressed again.
	/// </summary>
	private static IEnumerator tutorial_coroutine(TutorialBase tutorial)
	{
		if (tutorial == null || UICamera.DebugTouch != null)
		  yield break;

		if (tutorial is TutorialRewardCrates08)
		{
			tutorial.dismiss();
			yield break;
		}

		if (TutorialManager.FocusBuildingInfo != null)
		{
			yield return start_coroutine(widget_map_building_info_coroutine(TutorialManager.FocusBuildingInfo));
			yield break;
		}

		if (TutorialManager.FocusMapSocket != null)
		{
			yield return start_coroutine(click_button_coroutine(TutorialManager.FocusMapSocket, TutorialManager.FocusMapSocket.on_click));
			yield break;
		}

		yield return start_coroutine(click_button_coroutine(tutorial));
		yield break;
	}

	//--------------------------------------------------------------------------
	// FIELDS
	//--------------------------------------------------------------------------
	private static readonly YieldInstruction[] CLICK_HOLD_YIELDS = new YieldInstruction[]
	{
		GameHelperTycoon.WAIT_FOR_HALF_SECOND,
		GameHelperTycoon.WAIT_FOR_SECOND,
		GameHelperTycoon.WAIT_FOR_SECOND,
		GameHelperTycoon.WAIT_FOR_SECOND,
		GameHelperTycoon.WAIT_FOR_SECONDS_02
	};

	/// <summary>
	/// Button arrays per UI script, filled by get_buttons and keyed by the scripts themselves.
	/// </summary>
	private static Dictionary<MonoBehaviour, UIButton[]> s_buttons = new Dictionary<MonoBehaviour, UIButton[]>();
	/// <summary>
	/// Hold time between a simulated touch's Began and Ended phases. logic_coroutine resets it to
	/// 0.1 s each pass.
	/// </summary>
	private static YieldInstruction s_yield_click   = null;
	/// <summary>
	/// Set by the popup and screen show listeners and consumed by ui_show_coroutine. A non-null
	/// value means a UI has just appeared.
	/// </summary>
	private static YieldInstruction s_yield_ui_show = null;
	/// <summary>
	/// Taps per click_button_coroutine(UIButton) call. It starts at 0, which would mean no taps,
	/// but logic_coroutine sets it to 1 before any press.
	/// </summary>
	private static int              s_click_count   = 0;

	private static readonly NoticeType[] MENU_NOTICES = new NoticeType[]
	{
		NoticeType.Achievements,
		NoticeType.AdvisorGacha,
		NoticeType.GoldEmpire,
		NoticeType.Prestige,
		NoticeType.Quest,
		NoticeType.RewardCrate
	};

	private static readonly PlayerResourceSelection[] PLAYER_RESOURCE_WEIGHTS = new PlayerResourceSelection[]
	{
		new PlayerResourceSelection(PlayerResourceType.CrateKey),
		new PlayerResourceSelection(PlayerResourceType.CurrencyGoldEmpire),
		new PlayerResourceSelection(PlayerResourceType.CurrencyPrestigeA),
		new PlayerResourceSelection(PlayerResourceType.CurrencyPrestigeB),
		new PlayerResourceSelection(PlayerResourceType.CurrencyPrestigeC),
		new PlayerResourceSelection(PlayerResourceType.TokenGachaBronze),
		new PlayerResourceSelection(PlayerResourceType.TokenGachaSilver),
		new PlayerResourceSelection(PlayerResourceType.TokenGachaGold),
		new PlayerResourceSelection(PlayerResourceType.TokenFortuneWheel),
		new PlayerResourceSelection(PlayerResourceType.TokenPrestige),
		new PlayerResourceSelection(PlayerResourceType.TokenProductCurrencySoft),
		new PlayerResourceSelection(PlayerResourceType.TokenProfitBoost),
		new PlayerResourceSelection(PlayerResourceType.TokenQuest),
		new PlayerResourceSelection(PlayerResourceType.TokenQuestRefresh)
	};

	/// <summary>
	/// Current resource wish, null while none is pending.
	/// </summary>
	private static PlayerResourceSelection s_player_resource_selection = null;
	/// <summary>
	/// Main.CurrentTime of the last spend of a wished resource.
	/// </summary>
	private static double                  s_player_resource_time      = 0d;

	private static readonly ProductSelection[] PRODUCT_WEIGHTS = new ProductSelection[]
	{
		new ProductSelection(typeof(ProductAdvisorGachaSpin)),
		new ProductSelection(typeof(ProductCurrencyGoldEmpire)),
		new ProductSelection(typeof(ProductFestivalCrate)),
		new ProductSelection(typeof(ProductIAPCurrencyPremium)),
		new ProductSelection(typeof(ProductRewardCrate)),
		new ProductSelection(typeof(ProductShopAdvisor)),
		new ProductSelection(typeof(ProductShopCurrencyPrestige)),
		new ProductSelection(typeof(ProductShopCurrencySoft)),
		new ProductSelection(typeof(ProductShopMidasTap))
	};

	private static ProductSelection s_iap_selection          = null;
	/// <summary>
	/// Current product wish. Entries taken from PRODUCT_WEIGHTS are shared instances, while
	/// select_iap creates a new one.
	/// </summary>
	private static ProductSelection s_product_selection      = null;
	/// <summary>
	/// Main.CurrentTime of the last purchase of any product.
	/// </summary>
	private static double           s_purchase_time          = 0d;
	/// <summary>
	/// One-shot fast travel target, cleared once popup_fast_travel_coroutine uses it.
	/// </summary>
	private static KingdomType      s_kingdom_type_selection = KingdomType.Invalid;
	private static LineageType      s_lineage_type_selection = LineageType.Invalid;
	/// <summary>
	/// Remaining scroll wait in seconds. Above zero, it pauses map work in logic_coroutine.
	/// </summary>
	private static float            s_wait_for_map_timer     = 0f;

	//--------------------------------------------------------------------------
	// NESTED TYPES
	//--------------------------------------------------------------------------
	/// <summary>
	/// Wrapper class for a WeightedObject to store a <code>PlayerResourceType</code>.
	/// </summary>
	public class PlayerResourceSelection : IWeightedObject
	{
		//----------------------------------------------------------------------
		// PUBLIC
		//----------------------------------------------------------------------
		public PlayerResourceSelection(PlayerResourceType player_resource_type)
		{
			PlayerResourceType = player_resource_type;
		}

		public PlayerResourceType PlayerResourceType
		{
			get;
			private set;
		}

		public int Weight
		{
			get;
			private set;
		}

		/// <summary>
		/// Weight is zero when none of the resource is held. Otherwise it is 1, narrowed for some
		/// types to whether the resource can be used now. Crate keys need an affordable reward
		/// crate, gold-empire currency a possible gilded upgrade, and each prestige currency an
		/// affordable perk in its lineage (A Earth, B Space, C Jungle). Profit boost needs tokens
		/// remaining in the active lineage, quest tokens an unfinished quest, and refresh tokens a
		/// collected reward.
		/// </summary>
		public void cache_weight()
		{
			Weight = 0;

			if (PlayerResourceManager.get_amount(PlayerResourceType) == 0d)
				return ;

			Weight = 1;

			switch (PlayerResourceType)
			{
				case global::PlayerResourceType.CrateKey:
					Weight = ProductManager.is_any_affordable<ProductRewardCrate>() ? 1 : 0;
					break ;
				case global::PlayerResourceType.CurrencyGoldEmpire:
					Weight = BuildingManager.can_upgrade_anything_gilded() ? 1 : 0;
					break ;
				case global::PlayerResourceType.CurrencyPrestigeA:
					Weight = PerkManager.is_perk_affordable(LineageType.Earth) ? 1 : 0;
					break;
				case global::PlayerResourceType.CurrencyPrestigeB:
					Weight = PerkManager.is_perk_affordable(LineageType.Space) ? 1 : 0;
					break;
				case global::PlayerResourceType.CurrencyPrestigeC:
					Weight = PerkManager.is_perk_affordable(LineageType.Jungle) ? 1 : 0;
					break;
				case global::PlayerResourceType.TokenProfitBoost:
					Weight = ProfitBoostManager.get_num_tokens_remaining(KingdomManager.ActiveLineage) > 0 ? 1 : 0;
					break;
				case global::PlayerResourceType.TokenQuest:
					Weight = QuestManager.TotalProgress < 1d ? 1 : 0;
					break;
				case global::PlayerResourceType.TokenQuestRefresh:
					Weight = QuestManager.IsRewardCollected ? 1 : 0;
					break;
			}

			return ;
		}
	}

	/// <summary>
	/// Wrapper class for a WeightedObject to store a <code>ProductBase</code> <code>System.Type</code> and variant.
	/// </summary>
	public class ProductSelection : IWeightedObject
	{
		//----------------------------------------------------------------------
		// PUBLIC
		//----------------------------------------------------------------------
		public ProductSelection(System.Type type)
		{
			Type    = type;
			// -1 means no variant has been chosen. select_variant or select_iap fills it in.
			Variant = -1;
			return;
		}

		public System.Type Type
		{
			get;
			private set;
		}

		public int Variant
		{
			get;
			set;
		}

		public int Weight
		{
			get;
			private set;
		}

		/// <summary>
		/// Defaults to 1, so advisor gacha spins and soft-currency shop products are always
		/// eligible. The others need their feature available or active, premium currency below
		/// 10000, an unlocked advisor, a past prestige in the active lineage, or a Midas tier below
		/// the maximum.
		/// </summary>
		public void cache_weight()
		{
			Weight = 1;

			if (Type == typeof(ProductCurrencyGoldEmpire))
			  Weight = GoldEmpireManager.IsAvailable ? 1 : 0;
			else if (Type == typeof(ProductFestivalCrate))
			  Weight = FestivalManager.FeatureState == FeatureState.Active ? 1 : 0;
			else if (Type == typeof(ProductIAPCurrencyPremium))
			  Weight = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium) < 10000d ? 1 : 0;
			else if (Type == typeof(ProductRewardCrate))
			  Weight = FacebookRewardManager.IsAvailable ? 1 : 0;
			else if (Type == typeof(ProductShopAdvisor))
			  Weight = AdvisorManager.NumAdvisorsUnlocked > 0 ? 1 : 0;
			else if (Type == typeof(ProductShopCurrencyPrestige))
			  Weight = Statistics.get_num_prestiges(KingdomManager.ActiveLineage) > 0 ? 1 : 0;
			else if (Type == typeof(ProductShopMidasTap))
			  Weight = TapManager.MidasTierCurrent < TapManager.MidasTierMax ? 1 : 0;

			return;
		}
	}
}
