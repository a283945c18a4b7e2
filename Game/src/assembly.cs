using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Linq;
using System.Reflection;

using Random = UnityEngine.Random;

public class TutorialLuckyEvent01 : TutorialInteractionHighlight
{
	[SerializeField] private UILabel m_label = null;

	public static void register()
	{
		if(TutorialManager.is_complete<TutorialLuckyEvent01>()) { return; }

		PopupBase.on_popup_show_event += on_popup_show_listener;
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		// Form the "lucky event" string
		string lucky_events_string = Localization.Get(ABVariables.LUCKY_EVENTS_LOCALIZATION_KEY.Value);
		UIHelper.set_loc(m_label, "TUTORIAL_LUCKY_EVENT_01", lucky_events_string);
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		LuckyEventManager.on_lucky_event_accepted_event -= on_lucky_event_accepted_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		PopupLuckyEvent popup = PopupManager.get<PopupLuckyEvent>();
		if(popup == null) { return null; }

		Transform widget_transform = popup.ButtonAcceptTransform;
		UIHelper.restore_buttons(widget_transform);
		return widget_transform;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		LuckyEventManager.on_lucky_event_accepted_event += on_lucky_event_accepted_listener;
	}

	private void on_lucky_event_accepted_listener(LuckyEvent lucky_event)
	{	// Lucky event was accepted: dismiss the tutorial
		dismiss();
	}

	private static void on_popup_show_listener(PopupBase popup)
	{
		if((popup as PopupLuckyEvent) != null)
		{	// Lucky Event popup, show the tutorial after a short delay
			unsubscribe_and_show();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if((tutorial as TutorialLuckyEvent00) != null)
		{	// Dismissed Lucky Event 101, show the tutorial if we missed the first Lucky Event Popup
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		// These checks come before unsubscribing, so a rejected attempt keeps both listeners and
		// can try again on the next popup show or Lucky Event 101 dismissal.
		if(TutorialManager.is_any_active()) { return; }
		if(!PopupManager.is_active<PopupLuckyEvent>()) { return; }
		// Returns while an incent is still available, so the tutorial only shows after that offer
		// is gone and not for a popup opened by claiming it.
		if(LuckyEventManager.IsIncentAvailable) { return; }	// Only show this tutorial if we dismissed Lucky Event 101 before incent got accepted, and this popup wasn't shown as a result of an incent claim

		// Both listeners are removed once the checks pass, so this runs only once whether it shows
		// or skips.
		PopupBase.on_popup_show_event -= on_popup_show_listener;
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		if(Statistics.get_num_lucky_events_collected(LineageType.Earth) > 0)
		{	// The player has already collected a Lucky Event, simply skip the tutorial.
			// Skipping both steps saves them as complete, so register() returns early from now on.
			TutorialManager.skip<TutorialLuckyEvent00>();
			TutorialManager.skip<TutorialLuckyEvent01>();
		}
		else
		{	// The player hasn't collected a Lucky Event... show the tutorial.
			TutorialManager.show<TutorialLuckyEvent01>();
		}
	}
}
public class TutorialManager : MonoBehaviourSingleton<TutorialManager>
{
#region Constants
	public const float POPUP_BUFFER = 0.5f;

	private const string SAVE_KEY_TUTORIAL_PREFIX = "TutorialManager::";
#endregion

#region System events
	public static event Action on_tutorial_heartbeat_event = null;
	public static event Action<Type> on_tutorial_skip_event = null;
#endregion

#region Internal storage
	[SerializeField] private Transform m_tutorials_root = null;

	// Cache
	private static Dictionary<Type, string> s_save_keys = new Dictionary<Type, string>(100);
#endregion

	public static WidgetMapBuildingInfo FocusBuildingInfo
	{
		get;
		private set;
	}

	public static WidgetMapSocket FocusMapSocket
	{
		get;
		private set;
	}

	// The current global tutorial
	private static TutorialBase s_current_tutorial = null;

	public static double SecondsRemaining	// To avoid congestion, the player will minimum wait this long before viewing the next tutorial
	{
		// Clamped at zero; for example, with a cooldown of 60 and a dismissal 75s ago, 60 - 75 is
		// -15, which gives 0.
		get { return Math.Max(0, ABVariables.TUTORIAL_COOLDOWN.Value - (Time.time - UIBase.get_time_dismiss<TutorialBase>())); }
	}

#region Main
	public static void setup()
	{
		// Subscribe from listeners
		add_listeners();

		// Enable saving if appropriate
		Main.IsSavingEnabled = is_complete<TutorialFranchise03>();

		// Register tutorials that don't depend on scripted events
		UIPrefabReferences.register_tutorials();

		// Start the timer heartbeat loop
		MonoBehaviourSingleton<TutorialManager>.start_coroutine(heartbeat_coroutine());
	}
#endregion

#region API
	public static bool is_ui_busy(bool include_multi_upgrade = true)
	{
		if(Main.IsWaitingForSave) { return true; }
		if(ScreenManager.IsInstantiating) { return true; }
		if(UIManager.IsWaitingForMap) { return true; }
		if(PlayerManager.IsPrestigeOccurring) { return true; }
		if(LuckyEventManager.SecondsRemaining > 0) { return true; }
		// Only one tutorial at a time, and never over a popup or a pending offline-income popup.
		if(TutorialManager.is_any_active() || PopupManager.is_any_active() || PopupOfflineIncome.IsPending) { return true; }
		// Screens other than the map count as free here; the map only adds scroll, multi-upgrade
		// and popup timing checks.
		if(!ScreenManager.is_active<ScreenMap>()) { return false; }

		ScreenMap screen_map = ScreenManager.get<ScreenMap>();
		if(screen_map != null && screen_map.IsScrollableDirty) { return true; }

		if(include_multi_upgrade && WidgetMapBuildingInfo.IsMultiUpgradeActive) { return true; }
		// Also busy within POPUP_BUFFER (0.5s) of any popup showing or dismissing, so a tutorial
		// doesn't appear in the middle of a popup transition.
		if(Time.time - UIBase.get_time_show<PopupBase>() < POPUP_BUFFER ||
			Time.time - UIBase.get_time_dismiss<PopupBase>() < POPUP_BUFFER)
		{
			return true;
		}

		return false;
	}

	public static Transform fetch_socket_transform()
	{
		// FocusBuildingInfo is used without a null check below; it is set together with
		// FocusMapSocket in focus_on_socket.
		if(FocusMapSocket == null) { return null; }

		// Restore interaction with the socket and the info button
		UIHelper.restore_buttons(FocusMapSocket.WidgetMapBuildingInfo);
		UIHelper.restore_buttons(FocusMapSocket);

		// Refresh upgrade info
		FocusBuildingInfo.refresh_upgrade_info();

		// If the info window isn't already expanded, expand it
		if(!FocusMapSocket.IsInfoExpanded) { FocusMapSocket.on_click(); }

		// If the info button is pressed, release it
		if(FocusBuildingInfo.IsShowingInfo) { FocusBuildingInfo.toggle_info(); }

		return FocusMapSocket.transform;
	}

	public static void focus_on_socket<T>(BuildingType building_type, KingdomType kingdom_type, bool is_purchased = true) where T : TutorialBase
	{
		// Cleared first, so every early return leaves both null and callers can test
		// FocusMapSocket for failure.
		FocusMapSocket = null;
		FocusBuildingInfo = null;

		// This method assumes we know what's going on: if the screen is transitioning between kingdoms, however, use the visible kingdom instead
		ScreenMap screen = ScreenManager.get<ScreenMap>();
		if(screen == null || screen.VisibleKingdomType != kingdom_type) { return; }

		// If the socket could not be found, nothing to do
		WidgetMapSocket socket = screen.get_socket(building_type, kingdom_type);
		if(socket == null || socket.Building == null) { return; }
		if(socket.Building.IsPurchased != is_purchased) { return; }

		// If this tutorial hasn't been complete yet, move the kingdom so the user can see the building we're highlighting
		if(!is_complete<T>())
		{
			// Scrolling happens only while T is incomplete, so a completed tutorial can refocus
			// the socket without moving the map.
			screen.scroll_to_socket(socket.Building.KingdomType, null);
		}

		// If the building is purchased and it's a wayfarer management, show the info window as well
		if(socket.Building.IsPurchased && socket.Building.BuildingType == BuildingType.WayfinderManagement)
		{
			if(!socket.IsInfoExpanded) { socket.on_click(); }
		}

		FocusMapSocket = socket;
		FocusBuildingInfo = socket.WidgetMapBuildingInfo;
	}

	public static bool is_on_cooldown()
	{
		// This is true while under TUTORIAL_COOLDOWN seconds have passed since the last tutorial
		// dismissal.
		return Time.time - UIBase.get_time_dismiss<TutorialBase>() < ABVariables.TUTORIAL_COOLDOWN.Value;
	}

	public static bool is_complete(TutorialBase tutorial) { return is_complete(tutorial.GetType()); }
	public static bool is_complete(Type type) { return SaveSystem.get_bool(get_save_key(type)); }
	public static bool is_complete<T, U>() where T : TutorialBase where U : TutorialBase
	{
		// If U hasn't been completed, neither has T
		if(!is_complete<U>())
		{
			// Clearing T's save whenever U is incomplete keeps a chain from resuming at a later
			// step when its final step was never saved.
			SaveSystem.set_bool(get_save_key<T>(), false);	// Also clear save: in between testing can create inconsistent states
			return false;
		}

		return is_complete<T>();
	}
	public static bool is_complete<T>() where T : TutorialBase { return SaveSystem.get_bool(get_save_key<T>()); }

	// Sets the tutorial as unseen
	public static void reset<T>() where T : TutorialBase
	{
		// Nothing happens when the tutorial was never completed; otherwise it would register twice
		// and double its listeners.
		if(!is_complete<T>()) { return; }

		SaveSystem.set_bool(get_save_key<T>(), false);

		// Entails registering again
		Type type = typeof(T);
		// The public static register() is called by reflection; types without one are only marked
		// unseen.
		MethodInfo register = type.GetMethod("register");
		if(register != null)
		{
			register.Invoke(null, null);
		}
	}

	public static void skip<T>() where T : TutorialBase
	{
		// Returns if already complete, so on_tutorial_skip_event fires once per tutorial.
		if(is_complete<T>()) { return; }

		SaveSystem.set_bool(get_save_key<T>(), true);

		if(on_tutorial_skip_event != null) { on_tutorial_skip_event(typeof(T)); }
	}

	public static void show<T>() where T : TutorialBase
	{
		// Only one tutorial can exist at a time; a second show call is ignored and must be retried
		// by its own trigger.
		if(s_current_tutorial != null) { return; }
		if(is_complete<T>()) { return; }

		// s_current_tutorial is set before the null check, so a failed instantiate leaves it null
		// again.
		s_current_tutorial = (TutorialBase)UIPrefabReferences.instantiate<T>(true);
		if(s_current_tutorial == null) { return; }

		GameHelper.add_child_to_parent(s_current_tutorial.transform, MonoBehaviourSingleton<TutorialManager>.Data.m_tutorials_root, true);
		s_current_tutorial.show();
	}

	public static bool is_active(Type type) { return s_current_tutorial != null && s_current_tutorial.GetType() == type; }
	public static bool is_active<T>() where T : TutorialBase { return (s_current_tutorial as T) != null; }
	public static bool is_any_active() { return s_current_tutorial != null; }

	public static void navigate_backwards()
	{
		if(s_current_tutorial != null) { s_current_tutorial.navigate_backwards(); }
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")] public static void debug_clear_cooldown()
	{
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")] public static void debug_enter_test_suite()
	{
		// Disable tutorials
		NGUITools.SetActive(MonoBehaviourSingleton<TutorialManager>.Data.m_tutorials_root, false);
	}

	public static TutorialBase debug_get_active()
	{
		if(s_current_tutorial == null || s_current_tutorial.IsTombstoned) { return null; }
		return s_current_tutorial;
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")] public static void debug_toggle_all_tutorials(bool value, string prefix = "", string exlcusion = "")
	{
		// Find all types implementing TutorialBase
		List<Type> tutorials = Assembly.GetAssembly(typeof(TutorialBase)).GetTypes().Where(t => !t.IsAbstract && typeof(TutorialBase).IsAssignableFrom(t)).ToList();
		for(int i = 0; i < tutorials.Count; i++)
		{
			// Check exclusion
			Type tutorial = tutorials[i];
			string tutorial_name = tutorial.ToString();
			if(!string.IsNullOrEmpty(exlcusion) && tutorial_name.StartsWith(exlcusion)) { continue; }

			// Find by prefix, or use all
			if(!string.IsNullOrEmpty(prefix) && !tutorial_name.StartsWith(prefix)) { continue; }
			SaveSystem.set_bool(get_save_key(tutorials[i]), value);
		}
		if(value) { Main.IsSavingEnabled = is_complete<TutorialFranchise03>(); }

		// Reset map socket visibility
		ScreenMap screen_map = ScreenManager.get<ScreenMap>();
		if(screen_map != null) { screen_map.toggle_widgets_on_sockets(true); }

		// Dismiss any pending tutorial (no hurt if value is false and we enable all tutorials)
		if(s_current_tutorial != null) { s_current_tutorial.dismiss(); }
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")] public static void debug_toggle_tutorial_chain(bool value)
	{
		if(s_current_tutorial != null)
		{
		}
	}

	public override void editor_validate()
	{
	}
#endregion

#region Internal
	private static void add_listeners()
	{
		CloudSaveHandler.on_load_begin_event += on_cloud_save_load_begin_listener;
		TutorialBase.on_tutorial_show_event += on_tutorial_show_listener;
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	private static string get_save_key(Type type)
	{
		string key = null;
		if(!s_save_keys.TryGetValue(type, out key))
		{
			// Keys use the prefab reference name for the type and are cached per type.
			key = SAVE_KEY_TUTORIAL_PREFIX + UIPrefabReferences.get_name(type);
			s_save_keys[type] = key;
		}

		return key;
	}

	private static string get_save_key<T>() where T : TutorialBase
	{
		return get_save_key(typeof(T));
	}

	private static IEnumerator heartbeat_coroutine()
	{
		yield return GameHelperTycoon.WAIT_FOR_SECOND;
		// The loop ends for good as soon as no listener is attached. Later subscribers get no
		// heartbeats unless this coroutine is started again.
		while(on_tutorial_heartbeat_event != null)
		{	// While there's listeners attached to the event, send heartbeats every 1s
			on_tutorial_heartbeat_event();
			yield return GameHelperTycoon.WAIT_FOR_SECOND;
		}
	}

	private static void on_cloud_save_load_begin_listener()
	{
		// Dismiss any pending tutorial
		if(s_current_tutorial != null) { s_current_tutorial.dismiss(); }
	}

	private static void on_tutorial_show_listener(TutorialBase tutorial)
	{
		if(tutorial == null) { return; }	// SANITY CHECK

		// The incoming tutorial is the only we're expecting, easy peasy
		if(s_current_tutorial == null) { return; }
		// Any other tutorial passes this listener without effect.
		if(tutorial == s_current_tutorial) { return; }
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if(tutorial == null) { return; }	// SANITY CHECK

		// Only completed tutorials need be saved
		if(s_current_tutorial != tutorial) { return; }

		// Save this tutorial as complete
		SaveSystem.set_bool(get_save_key(tutorial.GetType()), true);

		// If the last tutorial has been dismissed, enable saving
		Main.IsSavingEnabled = is_complete<TutorialFranchise03>();

		// Cleared last so that is_any_active stays true during the save above.
		s_current_tutorial = null;
	}
#endregion
}
public class TutorialMilestone00 : TutorialInteractionHighlight
{
	public static void register()
	{
		// Registration stops only once Milestone01 is also complete, so Milestone00 can still
		// chain into Milestone01 after a save made between the two steps.
		if(TutorialManager.is_complete<TutorialMilestone00, TutorialMilestone01>()) { return; }

		BuildingBase.on_building_upgraded_event += on_building_upgraded_listener;
		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		// Enable map widgets
		TutorialManager.FocusMapSocket.toggle_widgets(true);
	}

	protected override Transform fetch_widget_transform()
	{
		return TutorialManager.fetch_socket_transform();
	}

	private static void on_building_upgraded_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
	{
		unsubscribe_and_show();
	}

	private static void on_tutorial_heartbeat_listener()
	{
		unsubscribe_and_show();
	}

	private static void unsubscribe_and_show()
	{
		// Multi-upgrade is not counted as busy here; upgrading the franchise is this tutorial's
		// trigger.
		if(TutorialManager.is_ui_busy(false)) { return; }	// Not the multi-upgrade: this is the only tutorial that matters, and it's now upgrading
		if(!ScreenManager.is_active<ScreenMap>()) { return; }

		// Don't show tutorials under milestone level, and wait for the first milestone to be reached
		BuildingFranchise franchise = BuildingManager.get_franchise(FranchiseType.FireworkFoundry);
		if(franchise.Level <= 1) { return; }
		BuildingBase.UpgradeInfo upgrade_info = franchise.get_upgrade_info();
		// Only shows when the next upgrade is exactly one level, valid, and reaches a milestone.
		if(upgrade_info.Count != 1 || !upgrade_info.IsValid || !upgrade_info.IsMilestone) { return; }

		// Find socket manually if this tutorial is being loaded from a previous save
		TutorialManager.focus_on_socket<TutorialMilestone00>(BuildingType.Franchise, KingdomType.DustValley);
		// Listeners stay attached if the socket isn't visible, so the heartbeat retries later.
		if(TutorialManager.FocusMapSocket == null) { return; }

		// Unsubscribe from events
		BuildingBase.on_building_upgraded_event -= on_building_upgraded_listener;
		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		TutorialManager.show<TutorialMilestone00>();
	}
}
public class TutorialMilestone01 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialMilestone01>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	public void on_socket_click()
	{
		// Click release on the info button, if pressed
		if(TutorialManager.FocusBuildingInfo != null) { TutorialManager.FocusBuildingInfo.on_release(); }

		// We're done here
		dismiss();
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		// Enable map widgets
		TutorialManager.FocusMapSocket.toggle_widgets(true);

		// Kind of a race condition: if the franchise just upgraded, we're fine
		// If not, we need to wait until the upgrade has happened!
		BuildingFranchise franchise = BuildingManager.get_franchise(FranchiseType.FireworkFoundry);
		BuildingBase.UpgradeInfo upgrade_info = franchise.get_upgrade_info();
		// If the milestone upgrade no longer applies, dismiss is scheduled with zero delay instead
		// of called during show.
		if(!upgrade_info.IsMilestone)
		{	// According to plan, M2 resources to upgrade by this point
			GameHelperTycoon.wait_to_call(this, dismiss, 0, false);
		}
	}

	protected override Transform fetch_widget_transform()
	{
		return TutorialManager.fetch_socket_transform();
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if(tutorial as TutorialMilestone00 != null)
		{	// Tutorial is getting too complex before I even finish it, if the player manages to ignore a tutorial, just gracefully stop this chain too
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		// Unsubscribes before the socket check, so a missing socket skips this step permanently
		// instead of retrying.
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// The tutorial needs a valid socket, or has no context whatsoever
		if(TutorialManager.FocusMapSocket == null)
		{	// Something happened here
			TutorialManager.skip<TutorialMilestone01>();
			return;
		}

		TutorialManager.show<TutorialMilestone01>();
	}
}
public class TutorialPrestige00 : TutorialInteractionHighlight
{
#region Save keys
	private const string SAVE_KEY_TIME_AVAILABLE = "TutorialPrestige00::TimeAvailable";
#endregion

#region Properties
	public static double TimeAvailable
	{
		get { return SaveSystem.get_double(SAVE_KEY_TIME_AVAILABLE); }
		private set { SaveSystem.set_double(SAVE_KEY_TIME_AVAILABLE, value); }
	}

	public static bool AreRequirementsMet
	{
		get
		{
			if(!PlayerManager.is_prestige_available(LineageType.Earth)) { return false; }	// We need to be able to prestige...
			
			// Shouldn't be the case (IsPrestigeAvailable validates for max soft currency), but just in case, check for minimum different currencies
			if(PlayerResourceManager.get_amount(PlayerResourceType.CurrencySoftA) > 0.5 * Statistics.get_max_amount(PlayerResourceType.CurrencySoftA)) { return false; }

			// Main.CurrentTime is compared with the saved TimeAvailable, so the delays set below
			// carry across sessions.
			return Main.CurrentTime >= TimeAvailable; // Also depends on recent activity, don't want the user to believe he has to save before prestiging - he can do as he pleases
		}
	}
#endregion

#region Main
	public static void register()
	{
		// The prestige chain re-registers until TutorialPrestige04 is saved, so a session that
		// stops partway through starts the chain again from Prestige00.
		if(TutorialManager.is_complete<TutorialPrestige00, TutorialPrestige04>()) { return; }

		LuckyEventManager.on_lucky_event_accepted_event += on_lucky_event_accepted_listener;
		PlayerResource.on_currency_premium_changed_event += on_currency_premium_changed_listener;
		ProductBase.on_product_purchased_event += on_purchase_listener;
		ProfitBoostManager.on_profit_boost_activated_event += on_profit_boost_activated_listener;
		RewardBase.on_reward_claim_event += on_reward_claim_listener;
		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		// Unsubscribe from events
		ScreenBase.on_screen_show_event -= on_screen_show_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		// Subscribe from events
		ScreenBase.on_screen_show_event += on_screen_show_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		// Restore interaction with the menu button
		UIHelper.restore_buttons(UIManager.HUDTop.ButtonMenuTransform);

		// Return prestige button
		return UIManager.HUDTop.ButtonMenuTransform;
	}
#endregion

#region To Dismiss
	private void on_screen_show_listener(ScreenBase screen)
	{	// User left the map: dismiss the tutorial
		dismiss();
	}
#endregion

#region To Delay Show
	private static void on_currency_premium_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
	{	// Spent premium currency
		if(source == PlayerResourceSource.IAP || source == PlayerResourceSource.IAPEntitlement || source == PlayerResourceSource.IAPSubscription || delta < 0)
		{
			// Each delay uses Math.Max, so a later event can only push TimeAvailable further out
			// and never bring it closer.
			TutorialPrestige00.TimeAvailable = Math.Max(TutorialPrestige00.TimeAvailable, Main.CurrentTime + 3600 /*1 hour*/);
		}
	}

	private static void on_lucky_event_accepted_listener(LuckyEvent lucky_event)
	{	// Accepted lucky event
		// Show it only when the event is no longer active
		TutorialPrestige00.TimeAvailable = Math.Max(TutorialPrestige00.TimeAvailable, Main.CurrentTime + Math.Max(30 /* for some feedback*/, LuckyEventManager.SecondsRemaining));
	}

	private static void on_profit_boost_activated_listener(LineageType lineage_type, ProfitBoostSource source)
	{	// Profit boost activated
		TutorialPrestige00.TimeAvailable = Math.Max(TutorialPrestige00.TimeAvailable, Main.CurrentTime + 3600 /*1 hour*/);
	}

	private static void on_purchase_listener(ProductBase product, ProductSource source)
	{	// We don't include IAP here because it offends players!
		ProductShop shop_product = (product as ProductShop);
		if(shop_product != null)
		{
			if(shop_product.ProductVariant == ProductShop.Variant.CurrencySoftOne || shop_product.ProductVariant == ProductShop.Variant.CurrencySoftTwo)
			{	// Purchased a Prestige Currency - don't bother the player for 4 hours
				TutorialPrestige00.TimeAvailable = Math.Max(TutorialPrestige00.TimeAvailable, Main.CurrentTime + 14400 /*4 hours*/);
			}
		}
	}

	private static void on_reward_claim_listener(RewardBase reward)
	{	// Claimed reward
		RewardPlayerResource reward_pr = reward as RewardPlayerResource;
		if(reward_pr == null) { return; }

		PlayerResourceDelta delta = reward_pr.PlayerResourceDelta;
		if(delta != null && delta.PlayerResourceType == PlayerResourceType.CurrencySoftA)
		{	// Claimed Owl Courier reward
			TutorialPrestige00.TimeAvailable = Math.Max(TutorialPrestige00.TimeAvailable, Main.CurrentTime + 3600 /*1 hour*/);
		}
	}
#endregion

#region Show
	private static void on_tutorial_heartbeat_listener()
	{
		unsubscribe_and_show();
	}

	private static void unsubscribe_and_show()
	{
		// Not on cooldown, on the map, requirements met; a failure keeps the heartbeat so it
		// retries every second.
		if(TutorialManager.is_ui_busy(true)) { return; }
		if(!ScreenManager.is_active<ScreenMap>()) { return; }	// Only show this tutorial while map is being watched
		if(TutorialManager.is_on_cooldown()) { return; }	// Global cooldown
		if(!AreRequirementsMet) { return; }

		// Unsubscribe from events
		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		// Players who have already prestiged have the whole chain, 00 through 12, saved as skipped
		// so none of it shows.
		if(Statistics.get_num_prestiges(LineageType.Earth) > 0)
		{	// The player has already prestiged, simply skip the tutorial
			TutorialManager.skip<TutorialPrestige00>();
			TutorialManager.skip<TutorialPrestige01>();
			TutorialManager.skip<TutorialPrestige02>();
			TutorialManager.skip<TutorialPrestige03>();
			TutorialManager.skip<TutorialPrestige04>();
			TutorialManager.skip<TutorialPrestige05>();
			TutorialManager.skip<TutorialPrestige06>();
			TutorialManager.skip<TutorialPrestige07>();
			TutorialManager.skip<TutorialPrestige08>();
			TutorialManager.skip<TutorialPrestige09>();
			TutorialManager.skip<TutorialPrestige10>();
			TutorialManager.skip<TutorialPrestige11>();
			TutorialManager.skip<TutorialPrestige12>();
		}
		else
		{	// The player hasn't prestiged... show the tutorial.
			TutorialManager.show<TutorialPrestige00>();
		}
	}
#endregion
}
public class TutorialPrestige01 : TutorialInteractionHighlight
{
	public static void register()
	{
		// Prestige01 is re-registered until TutorialPrestige04 is complete; if Prestige04 is
		// incomplete, its own save flag is cleared first.
		if(TutorialManager.is_complete<TutorialPrestige01, TutorialPrestige04>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		// Unsubscribe from events
		ScreenBase.on_screen_show_event -= on_screen_show_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		// Subscribe from events
		ScreenBase.on_screen_show_event += on_screen_show_listener;
	}

	protected override Transform fetch_widget_transform()
	{ 
		// Get the screen menu
		ScreenMenu screen_menu = ScreenManager.get<ScreenMenu>();
		if(screen_menu == null) { return null; }

		// Return the widget representing the prestige button
		return screen_menu.ButtonPrestigeTransform;
	}

#region Events
	private void on_screen_show_listener(ScreenBase screen)
	{
		if(screen as ScreenPrestige != null)
		{	// User opened the prestige screen, dismiss
			dismiss();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		// Runs on any Prestige00 dismissal, completed or not, so ignoring a step still moves the
		// chain along.
		if(tutorial as TutorialPrestige00 != null)
		{	// Tutorial is getting too complex before I even finish it, if the player manages to ignore a tutorial, just gracefully stop this chain too
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		// Unsubscribe from events
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialPrestige01>();
	}
#endregion
}
public class TutorialPrestige02 : TutorialInteractionHighlight
{
	public static void register()
	{
		// Prestige02 is re-registered until TutorialPrestige04 is complete; if Prestige04 is
		// incomplete, its own save flag is cleared first.
		if(TutorialManager.is_complete<TutorialPrestige02, TutorialPrestige04>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		// Unsubscribe from events
		PopupBase.on_popup_show_event -= on_popup_show_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		// Subscribe from events
		PopupBase.on_popup_show_event += on_popup_show_listener;
	}

	protected override Transform fetch_widget_transform()
	{ 
		// Get the screen
		ScreenPrestige screen = ScreenManager.get<ScreenPrestige>();
		if(screen == null) { return null; }

		// Return the widget representing the claim button
		return screen.ButtonClaimTransform;
	}

#region Events
	private void on_popup_show_listener(PopupBase popup)
	{
		if(popup as PopupPrestigeConfirmation != null)
		{	// Opened confirmation popup: dismiss
			dismiss();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		// Runs on any Prestige01 dismissal, so the chain continues even when that step was not
		// followed.
		if(tutorial as TutorialPrestige01 != null)
		{	// Tutorial is getting too complex before I even finish it, if the player manages to ignore a tutorial, just gracefully stop this chain too
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		// Unsubscribe from events
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialPrestige02>();
	}
#endregion
}
