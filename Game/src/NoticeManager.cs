/*
 * Keeps a table of which menu badges (notices) are on and raises on_notice_active_event whenever
 * one flips. Each notice has an update method that recomputes it from other managers. These
 * methods run in three ways: all at once on setup and on every screen show or dismiss, one by one
 * from a slow polling coroutine, and in small groups from game-event listeners. Suppression flags
 * let the UI hide a badge until a listener or setter clears the flag. setup must run first,
 * because it pads both dictionaries and starts the poll.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NoticeManager : MonoBehaviourSingleton<NoticeManager> {
	#region Static Events
	/// <summary>
	/// Raised only when a notice's stored value actually changes, with the notice type and its new
	/// state.
	/// </summary>
	public static event Action<NoticeType, bool> on_notice_active_event = null;
	#endregion
	
	#region Constants
	private const float POLL_RATE = 2f;
	private const string SAVE_KEY_SALE_NOTICE_DATE = "NoticeManager::SaleNoticeDate";
	private const string SAVE_KEY_OFFER_WALL_NOTICE_DATE = "NoticeManager::OfferWallNoticeDate";
	#endregion
	
	#region Variables
	/// <summary>
	/// Indexed directly by set_notice_active and is_reward_crate_suppressed, and the indexer throws
	/// for an absent key, so both dictionaries are padded in setup before any update runs.
	/// </summary>
	private static Dictionary<NoticeType, bool> s_notices = new Dictionary<NoticeType, bool>(10);
	private static Dictionary<TierType, bool> s_is_reward_crate_suppressed = new Dictionary<TierType, bool>(5);
	private static ProductAdvisorGachaSpin s_product_advisor_gacha_spin = null;
	private static ProductCurrencyGoldEmpire s_product_gold_empire = null;
	private static bool s_is_tapjoy_incent_suppressed = false;
	private static bool s_is_prestige_suppressed = false;
	private static bool s_is_vip_suppressed = false;
	private static bool s_is_gold_empire_suppressed = false;
	/// <summary>
	/// One shared WaitForSeconds instance, reused for every two-second pause in the poll.
	/// </summary>
	private static readonly YieldInstruction WAIT_FOR_POLL = new WaitForSeconds(POLL_RATE);
	#endregion
	
	#region Properties
	public static DateTime LastOfferWallDate {
		get { return SaveSystem.get_date(SAVE_KEY_OFFER_WALL_NOTICE_DATE); }
		set { SaveSystem.set_date(SAVE_KEY_OFFER_WALL_NOTICE_DATE, value); }
	}
	
	public static DateTime LastSaleNoticeDate {
		get { return SaveSystem.get_date(SAVE_KEY_SALE_NOTICE_DATE); }
		set { SaveSystem.set_date(SAVE_KEY_SALE_NOTICE_DATE, value); }
	}
	
	/// <summary>
	/// Duration makes the value non-negative, so a stored date in the future also counts as elapsed
	/// seconds.
	/// </summary>
	public static float SecondsSinceLastOfferWallNotice {
		get { return (float)(DateTime.UtcNow - LastOfferWallDate).Duration().TotalSeconds; }
	}
	
	public static float SecondsSinceLastSaleNotice {
		// The subtraction runs in the opposite order from the offer-wall property, but Duration
		// returns the absolute value, so the two behave the same.
		get { return (float)(LastSaleNoticeDate - DateTime.UtcNow).Duration().TotalSeconds; }
	}
	
	/// <summary>
	/// Setting the flag recomputes the prestige badge at once, even when the value is unchanged.
	/// </summary>
	public static bool IsPrestigeSuppressed { 
		get { return s_is_prestige_suppressed; }
		set {
			s_is_prestige_suppressed = value;
			update_prestige_notice();
		}
	}
	
	public static bool IsTapjoyIncentSuppressed {
		get { return s_is_tapjoy_incent_suppressed; }
		set {
			s_is_tapjoy_incent_suppressed = value;
			update_tapjoy_incent_notice();
		}
	}
	
	/// <summary>
	/// Unlike the other suppression setters, this one returns early on an unchanged value, so it
	/// recomputes the badge only on a real change.
	/// </summary>
	public static bool IsVIPSuppressed {
		get { return s_is_vip_suppressed; }
		set {
			if(value == s_is_vip_suppressed) {
				return;
			}
			s_is_vip_suppressed = value;
			update_vip_notice();
		}
	}
	
	/// <summary>
	/// Lazily caches the first advisor gacha spin product on first use.
	/// </summary>
	private static ProductAdvisorGachaSpin ProductAdvisorGachaSpin {
		get {
			if(s_product_advisor_gacha_spin == null) {
				s_product_advisor_gacha_spin = ProductManager.ProductsAdvisorGachaSpin[0];
			}
			return s_product_advisor_gacha_spin;
		}
	}
	
	/// <summary>
	/// Lazily caches the soft-variant gold empire product. The cast gives null if the product is
	/// another type, and it is then looked up again on the next read.
	/// </summary>
	private static ProductCurrencyGoldEmpire ProductCurrencyGoldEmpire {
		get {
			if(s_product_gold_empire == null) {
				s_product_gold_empire = ProductManager.get_product(PlayerResourceType.CurrencyGoldEmpire, ProductStandardPlayerResource.Variant.GoldEmpireSoft) as ProductCurrencyGoldEmpire;
			}
			return s_product_gold_empire;
		}
	}
	#endregion
	
	#region Static Methods
	/// <summary>
	/// The order matters: the dictionaries are padded before update_notices writes to them.
	/// Festival is forced on afterwards, so it shows while the feature is active even with no
	/// unclaimed rewards, until a later update_festival_notice recomputes it.
	/// </summary>
	public static void setup() {
		add_listeners();
		s_notices.pad_missing_enums(false);
		s_is_reward_crate_suppressed.pad_missing_enums(false);
		update_notices();
		if(FestivalManager.FeatureState == FeatureState.Active) {
			set_notice_active(NoticeType.Festival, true);
		}
		MonoBehaviourSingleton<NoticeManager>.start_coroutine(poll_notice_coroutine());
	}
	
	/// <summary>
	/// Returns true on the first active type. A null or empty list gives false.
	/// </summary>
	public static bool is_any_notice_active(params NoticeType[] notice_types) {
		if(notice_types == null) {
			return false;
		}
		for(int i = 0, iMax = notice_types.Length; i < iMax; ++i) {
			if(is_notice_active(notice_types[i])) {
				return true;
			}
		}
		return false;
	}
	
	public static int num_notice_active(NoticeType[] notice_types) {
		if(notice_types == null) {
			return 0;
		}
		int notice_count = 0;
		for(int i = 0, iMax = notice_types.Length; i < iMax; ++i) {
			if(is_notice_active(notice_types[i])) {
				notice_count++;
			}
		}
		return notice_count;
	}
	
	/// <summary>
	/// Types absent from the table read as off instead of throwing.
	/// </summary>
	public static bool is_notice_active(NoticeType notice_type) {
		if(notice_type == NoticeType.Invalid) {
			return false;
		}
		if(!s_notices.ContainsKey(notice_type)) {
			return false;
		}
		return s_notices[notice_type];
	}
	
	public static bool is_reward_crate_suppressed(TierType tier_type) {
		return s_is_reward_crate_suppressed[tier_type];
	}
	
	public static void set_reward_crate_suppressed(TierType variant, bool value) {
		s_is_reward_crate_suppressed[variant] = value;
	}

	public override void editor_validate() { }
	#endregion
	
	#region Private Static Methods
	private static void add_listeners() {
		Achievement.on_achievement_claimed_event += on_achievement_claimed_listener;
		Achievement.on_achievement_tier_complete_event += on_achievement_tier_complete_listener;
		AdvisorBase.on_advisor_count_changed_event += on_advisor_count_changed_listener;
		FestivalManager.on_festival_reward_available_event += on_festival_reward_available_listener;
		ProfitBoostManager.on_profit_boost_activated_event += on_profit_boost_activated_listener;
		ProfitBoostManager.on_profit_boost_expired_event += on_profit_boost_expired_listener;
		PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
		PlayerResource.on_crate_key_changed_event += on_crate_key_changed_listener;
		PlayerResource.on_vip_changed_event += on_vip_changed_listener;
		ProductBase.on_product_purchased_event += on_product_purchase_listner;
		QuestBase.on_quest_complete_event += on_quest_complete_listener;
		QuestManager.on_quests_reward_collected_event += on_quests_reward_collected_listener;
		QuestManager.on_quests_selected_event += on_quests_selected_listener;
		ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
		ScreenBase.on_screen_show_event += on_screen_show_listener;
		GCFacebookManager.on_requests_loaded_event += on_requests_loaded_listener;
		PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
	}

	/// <summary>
	/// update_tapjoy_incent_notice reads the TapjoyPoints badge, and it runs before
	/// update_offer_wall_points_notice here, so it sees the points state from the previous update.
	/// </summary>
	private static void update_notices() {
		update_achievement_notice();
		update_advisor_gacha_notice();
		update_festival_notice();
		update_fortune_wheel_notice();
		update_gold_empire_notice();
		update_tapjoy_incent_notice();
		update_offer_wall_points_notice();
		update_profit_boost_notice();
		update_prestige_notice();
		update_quest_notice();
		update_reward_crate_notice();
		update_sale_notice();
		update_social_notice();
		update_vip_notice();
	}
	
	private static void update_achievement_notice() {
		set_notice_active(NoticeType.Achievements, (AchievementManager.NumUnclaimedAchievements > 0));
	}

	private static void update_festival_notice() {
		set_notice_active(NoticeType.Festival, (FestivalManager.NumUnclaimedRewards > 0));
	}

	/// <summary>
	/// When the spin is unlocked but not time based, the badge keeps whatever state it already had.
	/// </summary>
	private static void update_advisor_gacha_notice() {
		if(ProductAdvisorGachaSpin.IsLocked) {
			set_notice_active(NoticeType.AdvisorGacha, false);
		} else if(ProductAdvisorGachaSpin.IsTimeBased) {
			set_notice_active(NoticeType.AdvisorGacha, (ProductAdvisorGachaSpin.SecondsRemaining <= 0d));
		}
	}
	
	/// <summary>
	/// While the wheel is unavailable, both wheel badges are left unchanged and are not cleared.
	/// </summary>
	private static void update_fortune_wheel_notice() {
		if(!FortuneWheelManager.IsAvailable) {
			return;
		}

		double token_amount = PlayerResourceManager.get_amount(PlayerResourceType.TokenFortuneWheel);
		set_notice_active(NoticeType.FortuneWheel, (token_amount >= 1d));
		set_notice_active(NoticeType.FortuneWheelFree, FortuneWheelManager.IsIncentAvailable);
	}

	/// <summary>
	/// The badge stays off until at least some gold empire currency has been spent. The refresh
	/// call updates the product's price before it is compared with the player's resources.
	/// </summary>
	private static void update_gold_empire_notice() {
		if(!GoldEmpireManager.IsAvailable || ProductCurrencyGoldEmpire == null || Statistics.get_num_spent(PlayerResourceType.CurrencyGoldEmpire) == 0d) {
			set_notice_active(NoticeType.GoldEmpire, false);
			return;
		}
		if(s_is_gold_empire_suppressed) {
			set_notice_active(NoticeType.GoldEmpire, false);
			return;
		}
		ProductCurrencyGoldEmpire.refresh();
		set_notice_active(NoticeType.GoldEmpire, PlayerResourceManager.has_amount(ProductCurrencyGoldEmpire.Price));
	}
	
	private static void update_offer_wall_points_notice() {
		set_notice_active(NoticeType.TapjoyPoints,		IncentivizeManager.has_points(IncentType.Tapjoy));
		set_notice_active(NoticeType.IronSourcePoints,	IncentivizeManager.has_points(IncentType.IronSource));
	}
	
	/// <summary>
	/// The badge is on while a boost token is held. Otherwise it shows only while the active
	/// lineage's boost is expiring.
	/// </summary>
	private static void update_profit_boost_notice() {
		if(PlayerResourceManager.has_amount(PlayerResourceType.TokenProfitBoost, 1d)) {
			set_notice_active(NoticeType.ProfitBoost, true);
		} else {
			set_notice_active(NoticeType.ProfitBoost, ProfitBoostManager.is_expiring(KingdomManager.ActiveLineage));
		}
	}
	
	private static void update_prestige_notice() {
		// Requires at least one earlier prestige. This means a first-time player never gets the
		// badge from here.
		bool is_active = Statistics.get_num_prestiges() > 0 && !IsPrestigeSuppressed && !PlayerManager.is_prestige_premature();
		set_notice_active(NoticeType.Prestige, is_active);
	}
	
	private static void update_quest_notice() {
		bool is_active = false;
		// Skipped while the quests screen is showing, so the badge turns off there.
		if(QuestManager.IsAvailable && !ScreenManager.is_active<ScreenQuests>()) {
			for(int i = 0; i < QuestManager.ActiveQuests.Length; i++) {
				QuestBase quest = QuestManager.ActiveQuests[i];
				if(quest == null) {
					continue;
				}
				if(quest.ProgressLastSeen < 0) { // Has not seen Quest, no matter how 0 its progress is
					is_active = true;
					break;
				}
				// Example: goal 10, progress 10, last seen 7 gives a newly finished quest the
				// player has not viewed, so the badge turns on. If last seen is already 10, this
				// check does not turn it on.
				if(quest.Progress >= quest.Goal && quest.ProgressLastSeen < quest.Goal) { // Finished a Quest
					is_active = true;
					break;
				}
			}
			//If there is a reward, also count it...
			is_active = is_active || QuestManager.IsRewardAvailable;
		}
		set_notice_active(NoticeType.Quest, is_active);
	}
	
	private static void update_reward_crate_notice() {
		bool is_active = false;
		// The badge is on if any crate that is not suppressed is affordable at its freshly updated
		// price.
		foreach(ProductRewardCrate product in ProductManager.ProductsRewardCrate) {
			if(is_reward_crate_suppressed(product.TierType)) {
				continue;
			}
			product.update_price();
			if(PlayerResourceManager.has_amount(product.Price)) {
				is_active = true;
				break;
			}
		}
		set_notice_active(NoticeType.RewardCrate, is_active);
	}

	private static void update_sale_notice() {
		bool is_active = false;
		if(ABVariables.MENU_SALE_ENABLED.Value) {
			// The current time is stamped only when the badge is shown, so the cooldown runs from
			// when the badge was last shown.
			is_active = SecondsSinceLastSaleNotice >= ABVariables.MENU_SALE_COOLDOWN.Value;
			// Example: cooldown 3600, last stamp 4000 s ago. The badge turns on and the stamp
			// becomes now. A call 10 s later sees 10 < 3600 and turns the badge off again.
			if(is_active) {
				LastSaleNoticeDate = DateTime.UtcNow;
			}
		}
		set_notice_active(NoticeType.Shop, is_active);
	}

	private static void update_social_notice() {
		// Request cleanup runs first, so the pending check below reads the cleaned state.
		FacebookRewardManager.clean_up_requests();
		set_notice_active(NoticeType.SocialFriends,	FacebookRewardManager.IsAvailable && FacebookRewardManager.NumFriends > FacebookRewardManager.NumFriendsViewed);
		set_notice_active(NoticeType.SocialRequests,FacebookRewardManager.IsAvailable && GCFacebookManager.Instance.AreRequestsPending);
	}
	
	private static void update_tapjoy_incent_notice() {
		// A pending Tapjoy points badge takes priority, so the incent badge is hidden while points
		// are waiting.
		if(IsTapjoyIncentSuppressed || is_notice_active(NoticeType.TapjoyPoints)) {
			set_notice_active(NoticeType.TapjoyIncent, false);
		} else if(!NetworkStateManager.isConnected || !ABVariables.TAPJOY_SHOW_IN_MENU.Value || PlayerManager.Level < ABVariables.TAPJOY_REQUIRED_LEVEL.Value) {
			set_notice_active(NoticeType.TapjoyIncent, false);
		} else {
			bool is_active = false;
			ProductIAPCurrencyPremium last_product_purchased = ProductManager.get_last_product_purchased<ProductIAPCurrencyPremium>();
			// The incent is offered only when there is no premium IAP on record, or the last one
			// is further than MENU_IAP_DELAY_TIME seconds away in either direction. It also needs
			// premium currency below the low threshold and the offer wall unused for long enough.
			if(last_product_purchased == null || (float)(last_product_purchased.LastPurchaseDate - DateTime.UtcNow).Duration().TotalSeconds > ABVariables.MENU_IAP_DELAY_TIME.Value) {
				is_active = !PlayerResourceManager.has_amount(PlayerResourceType.CurrencyPremium, (double)ABVariables.MENU_LOW_CURRENCY_PREMIUM_AMOUNT.Value);
				is_active = is_active && SecondsSinceLastOfferWallNotice >= ABVariables.MENU_OFFER_WALL_INACTIVE_TIME.Value;
			}
			set_notice_active(NoticeType.TapjoyIncent, is_active);
		}
	}
	
	/// <summary>
	/// Called only from the poll, not from update_notices. A badge is on while the current
	/// tournament value differs from the previous one.
	/// </summary>
	private static void update_tournament_notice() {
		if(!TournamentManager.IsEnrolled) {
			set_notice_active(NoticeType.TournamentFriendIndex, false);
			set_notice_active(NoticeType.TournamentPercentile, false);
		} else {
			set_notice_active(NoticeType.TournamentFriendIndex, TournamentManager.CurrentFriendIndex != TournamentManager.PreviousFriendIndex);
			set_notice_active(NoticeType.TournamentPercentile, TournamentManager.CurrentPercentile != TournamentManager.PreviousPercentile);
		}
	}
	
	private static void update_vip_notice() {
		bool is_active = false;
		// Players at VIP level 0 never get the badge. Otherwise it shows near expiry or on a new
		// level.
		if(!IsVIPSuppressed && VIPManager.Level > 0) {
			is_active = (VIPManager.SecondsRemaining <= 14400f /*4h*/) || VIPManager.IsNewLevel;
		}
		set_notice_active(NoticeType.VIP, is_active);
	}
	
	/// <summary>
	/// Writes and notifies only on a change, so repeated updates with the same result raise no
	/// events. Invalid is ignored.
	/// </summary>
	private static void set_notice_active(NoticeType notice_type, bool is_active) {
		if((notice_type == NoticeType.Invalid) || s_notices[notice_type] == is_active) {
			return;
		}
		s_notices[notice_type] = is_active;
		if(NoticeManager.on_notice_active_event != null) {
			NoticeManager.on_notice_active_event(notice_type, is_active);
		}
	}
	
	/// <summary>
	/// There is one initial wait, then every step is followed by a two-second wait. A suppressed
	/// step is skipped together with its wait. With nothing suppressed, a full cycle takes ten
	/// waits, or 20 s, and the first update comes 4 s after setup.
	/// </summary>
	private static IEnumerator poll_notice_coroutine() {
		yield return WAIT_FOR_POLL;
		while(true) {
			yield return WAIT_FOR_POLL;
			if(!IsTapjoyIncentSuppressed) {
				update_tapjoy_incent_notice();
				yield return WAIT_FOR_POLL;
			}
			if(!IsPrestigeSuppressed) {
				update_prestige_notice();
				yield return WAIT_FOR_POLL;
			}
			if(!IsVIPSuppressed) {
				update_vip_notice();
				yield return WAIT_FOR_POLL;
			}
			update_advisor_gacha_notice();
			yield return WAIT_FOR_POLL;
			update_fortune_wheel_notice();
			yield return WAIT_FOR_POLL;
			update_gold_empire_notice();
			yield return WAIT_FOR_POLL;
			update_offer_wall_points_notice();
			yield return WAIT_FOR_POLL;
			update_social_notice();
			yield return WAIT_FOR_POLL;
			update_tournament_notice();
			yield return WAIT_FOR_POLL;
		}
	}
	#endregion
	
	#region Listeners
	private static void on_achievement_claimed_listener(Achievement achievement, int tier) {
		update_achievement_notice();
	}

	/// <summary>
	/// Forces the badge on without checking the unclaimed count. The next update_achievement_notice
	/// recomputes it.
	/// </summary>
	private static void on_achievement_tier_complete_listener(Achievement achievement, int tier) {
		set_notice_active(NoticeType.Achievements, true);
	}
	
	private static void on_advisor_count_changed_listener(AdvisorBase advisor, bool is_new_level, bool is_new_unlock, AdvisorSource source) {
		// Only sets the Advisors badge to on. No method in this class sets it to off.
		set_notice_active(NoticeType.Advisors, true);
	}
	
	private static void on_crate_key_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source) {
		// Only gains can unsuppress a crate. A crate is unsuppressed when its price is crossed.
		// Example: price 5, had 3, delta +2 gives old 3 < 5 and new 5 >= 5, so the crate is
		// unsuppressed.
		if(delta > 0d) {
			foreach(ProductRewardCrate crate in ProductManager.ProductsRewardCrate) {
				crate.update_price();
				double new_key_amount = player_resource.Amount;
				double old_key_amount = new_key_amount - delta;
				if(old_key_amount < crate.Price.Amount && new_key_amount >= crate.Price.Amount) {
					set_reward_crate_suppressed(crate.TierType, false);
				}
			}
		}
		update_social_notice();
		update_reward_crate_notice();
	}

	private static void on_festival_reward_available_listener(bool is_main_objective) {
		update_festival_notice();
	}

	private static void on_vip_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source) {
		// The setter already recomputes on a change. The explicit call also covers the case where
		// the flag was already false.
		IsVIPSuppressed = false;
		update_vip_notice();
	}
	
	private static void on_requests_loaded_listener(List<GCFacebookRequest> unprocessed_requests) {
		update_social_notice();
	}

	private static void on_player_prestige_complete_listener(bool is_reset, PlayerResourceDelta currency_prestige_delta) {
		// Clearing suppression recomputes through the setter, and then the badge is forced off
		// right after the prestige.
		IsPrestigeSuppressed = false;
		set_notice_active(NoticeType.Prestige, false);
	}
	
	private static void on_profit_boost_activated_listener(LineageType lineage_type, ProfitBoostSource source) {
		if(lineage_type == KingdomManager.ActiveLineage) {
			update_profit_boost_notice();
		}
	}

	private static void on_profit_boost_expired_listener(LineageType lineage_type) {
		if(lineage_type == KingdomManager.ActiveLineage) {
			update_profit_boost_notice();
		}
	}

	private static void on_product_purchase_listner(ProductBase product, ProductSource source) {
		if(product is ProductCurrencyGoldEmpire) {
			update_gold_empire_notice();
		}
	}

	private static void on_quest_complete_listener(QuestBase quest) {
		update_quest_notice();
	}

	private static void on_quests_reward_collected_listener(RewardBase reward) {
		update_quest_notice();
	}

	private static void on_quests_selected_listener() {
		update_quest_notice();
	}

	/// <summary>
	/// Every screen show or dismiss triggers a full recompute of all notices in update_notices.
	/// </summary>
	private static void on_screen_dismiss_listener(ScreenBase screen) {
		update_notices();
	}

	private static void on_screen_show_listener(ScreenBase screen) {
		update_notices();
	}

	private static void on_popup_dismiss_listener(PopupBase popup) {
		// Dismissing the gold empire offer while its badge is on suppresses the badge. This
		// listener is the only place that sets s_is_gold_empire_suppressed.
		if(popup is PopupCurrencyGoldEmpireOffer && is_notice_active(NoticeType.GoldEmpire)) {
			s_is_gold_empire_suppressed = true;
			update_gold_empire_notice();
		}
	}
	#endregion
}
