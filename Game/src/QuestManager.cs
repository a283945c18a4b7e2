/*
 * Runs a set of three quest slots that refill on a daily timer. Awake builds the quest objects and
 * collects them into s_quests; setup then restores each slot's quest type from SaveSystem,
 * subscribes listeners that turn game events into progress on matching slots, and starts an
 * expiration coroutine. When the saved expiry time passes, the coroutine clears the daily refresh
 * count and picks new quests, unless all three are complete and their reward is still unclaimed.
 * Players can also pay to refresh early, which rolls a reward tier before reselecting. The tier,
 * counters, collected flag and expiry are kept in SaveSystem keys, while the slot objects live in
 * static arrays.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using UnityEngine;

public class QuestManager : MonoBehaviourSingleton<QuestManager>
{
	// CONSTANTS
	public const    int   REFRESH_LIMIT     = 100;
	/// <summary>
	/// Slot count: ActiveQuests, s_save_keys_active_quests, FIRST_QUESTS and the DebugQuestType
	/// arrays built in setup are all indexed by slot, so their lengths must match this value.
	/// </summary>
	private const   int   ACTIVE_QUEST_COUNT = 3;
	/// <summary>
	/// Cooldown given to a quest when it is placed in a slot. select_new_quests then lowers it by
	/// one on each later selection that leaves the quest out of every slot, so it goes 2, then 1,
	/// then 0.
	/// </summary>
	private const   int   COOLDOWN         = 2;
    /// <summary>
    /// IsAvailable requires Main.Session to be at least this value.
    /// </summary>
    private const   int   MIN_SESSION      = 2;
    /// <summary>
    /// Resource requested from RewardManager for the very first reward, while NumRewardsCollected
    /// is still 0.
    /// </summary>
    private const   PlayerResourceType FIRST_REWARD = PlayerResourceType.TokenGachaBronze;
	/// <summary>
	/// Formatted with the slot index in setup, so slot 0 is saved under
	/// "QuestManager::ActiveQuest0", and so on.
	/// </summary>
	private const	string SAVE_KEY_ACTIVE_QUESTS				= "QuestManager::ActiveQuest{0}";
	private const 	string SAVE_KEY_NUM_REFRESHES_DAILY			= "QuestManager::NumRefreshesDaily";
	private const 	string SAVE_KEY_NUM_REFRESHES_LIFETIME		= "QuestManager::NumRefreshLifetime";
	private const 	string SAVE_KEY_TIER_TYPE					= "QuestManager::RewardTier";
	private const 	string SAVE_KEY_HAS_REWARD_BEEN_COLLECTED	= "QuestManager::WasRewardCollected";
	private const	string SAVE_KEY_NUM_REWARDS_COLLECTED 		= "QuestManager::NumRewardsCollected";
	/// <summary>
	/// Stored as a double and compared against Main.CurrentTime, so it uses the same time units.
	/// </summary>
	private const 	string SAVE_KEY_TIME_QUESTS_EXPIRE 			= "QuestManager::DateQuestsExpire";

	/// <summary>
	/// One refresh token. get_refresh_price charges this whenever the player holds at least one.
	/// </summary>
	private static readonly PlayerResourceDelta TOKEN_REFRESH = new PlayerResourceDelta(PlayerResourceType.TokenQuestRefresh, 1);
    /// <summary>
    /// Fallback refresh price of 15 premium currency, charged when the player has no refresh token.
    /// </summary>
    private static readonly PlayerResourceDelta REFRESH_PRICE = new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 15);
	/// <summary>
	/// Candidates for the weighted tier roll in refresh_quests, used from the third lifetime
	/// refresh onward. Each entry's Weight comes from QuestTier.cache_weight.
	/// </summary>
	private static readonly QuestTier[] QUEST_TIERS = new QuestTier[]
	{
		new QuestTier(){ TierType = TierType.Bronze },
		new QuestTier(){ TierType = TierType.Silver },
		new QuestTier(){ TierType = TierType.Gold },
	};
	/// <summary>
	/// Fixed quest per slot for the first selection, when slot 0 is still empty. assign_quest also
	/// falls back to this entry when the weighted pick returns null.
	/// </summary>
	private static readonly QuestType[] FIRST_QUESTS = new QuestType[]
	{
		QuestType.TapHouse,					// for slot 0
		QuestType.AcceptLuckyEvents,		// for slot 1
		QuestType.UpgradeFranchise,			// for slot 2
	};

	// EVENTS
	public static event Action<RewardPlayerResource>    on_quests_reward_collected_event   = null;
	/// <summary>
	/// Raised after select_new_quests and after the debug cycling methods change the slots or the
	/// tier.
	/// </summary>
	public static event Action                          on_quests_selected_event           = null;

	// PROPERTIES
	public static QuestBase[] ActiveQuests { get; private set; }
	/// <summary>
	/// Per-slot debug override for the quest type. Invalid means assign_quest picks normally for
	/// that slot.
	/// </summary>
	public static QuestType[] DebugQuestType { get; private set; }
	/// <summary>
	/// Debug tier override. While it is not Invalid, refresh_quests uses it in place of its normal
	/// tier rule.
	/// </summary>
	public static TierType DebugTierType { get; private set; }
	/// <summary>
	/// Both conditions must hold. The value gates get_reward, refresh_quests and select_new_quests.
	/// </summary>
	public static bool IsAvailable { get { return Main.Session >= MIN_SESSION && AdvisorManager.NumAdvisorsUnlocked > 0; } }
	/// <summary>
	/// Saved tier. It reads as Bronze when nothing has been saved yet.
	/// </summary>
	public static TierType CurrentTierType { get { return SaveSystem.get_enum<TierType>(SAVE_KEY_TIER_TYPE, TierType.Bronze); } private set { SaveSystem.set_enum<TierType>(SAVE_KEY_TIER_TYPE, value); } }
	/// <summary>
	/// Checks the two IsAvailable conditions in the same order and returns the message for the
	/// first one that fails. It returns an empty string when quests are available.
	/// </summary>
	public static string DescriptionUnavailable
	{
		get
		{
			if (Main.Session < MIN_SESSION)
			{ return Localization.Get("DESCRIPTION_LOCKED_KEEP_PLAYING"); }
			if (AdvisorManager.NumAdvisorsUnlocked == 0)
			{ return Localization.Get("DESCRIPTION_LOCKED_ADVISOR"); }
			return string.Empty;
		}
	}
	/// <summary>
	/// True only when the reward is not yet collected and every slot holds a quest whose Progress
	/// has reached its Goal. An empty slot makes it false. ActiveQuests must already exist, so
	/// setup must have run.
	/// </summary>
	public static bool IsRewardAvailable
	{
		get
		{
			if (IsRewardCollected)
			{ return false; }
			for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
			{
				QuestBase quest_base = ActiveQuests[i];
				if (quest_base == null || quest_base.Progress < quest_base.Goal)
				{ return false; }
			}
			return true;
		}
	}
	/// <summary>
	/// Cleared by refresh_quests and select_new_quests, set by on_reward_collected. The expiration
	/// coroutine reads it to decide whether to keep finished quests.
	/// </summary>
	public static bool IsRewardCollected { get { return SaveSystem.get_bool(SAVE_KEY_HAS_REWARD_BEEN_COLLECTED, false); } private set { SaveSystem.set_bool(SAVE_KEY_HAS_REWARD_BEEN_COLLECTED, value); } }
	public static int NumRewardsCollected { get { return SaveSystem.get_int(SAVE_KEY_NUM_REWARDS_COLLECTED, 0); } private set { SaveSystem.set_int(SAVE_KEY_NUM_REWARDS_COLLECTED, value); } }
	public static int NumRefreshesDaily { get { return SaveSystem.get_int(SAVE_KEY_NUM_REFRESHES_DAILY, 0); } private set { SaveSystem.set_int(SAVE_KEY_NUM_REFRESHES_DAILY, value); } }
	public static int NumRefreshesLifetime { get { return SaveSystem.get_int(SAVE_KEY_NUM_REFRESHES_LIFETIME, 0); } private set { SaveSystem.set_int(SAVE_KEY_NUM_REFRESHES_LIFETIME, value); } }
	/// <summary>
	/// Averages the raw Progress values over all three slots, with an empty slot counting as 0. It
	/// does not divide each value by its Goal. Example: progress 3, 0 and 6 gives 9 / 3 = 3.
	/// </summary>
	public static double TotalProgress
	{
		get
		{
			double total_progress = 0.0;
			for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
			{
				QuestBase quest_base = ActiveQuests[i];
				if (quest_base != null)
				{ total_progress += quest_base.Progress; }
			}
			return total_progress / (double) ACTIVE_QUEST_COUNT;
		}
	}
	/// <summary>
	/// Clamped at 0, so an expiry that has already passed reads as 0. Example: expiry 1000 with
	/// current time 1200 gives 0, not -200.
	/// </summary>
	public static double SecondsUntilQuestsExpire { get { return Math.Max(0, TimeQuestsExpire - Main.CurrentTime); } }
	/// <summary>
	/// Reads 0 on a fresh save, which makes SecondsUntilQuestsExpire 0 and lets the first
	/// expiration run finish at once.
	/// </summary>
	public static double TimeQuestsExpire { get { return SaveSystem.get_double(SAVE_KEY_TIME_QUESTS_EXPIRE, 0); } private set { SaveSystem.set_double(SAVE_KEY_TIME_QUESTS_EXPIRE, value); } }

    // DATA
    [SerializeField] private QuestDefinition[] m_quests = null;

    // VARIABLES
	private static string[]      s_save_keys_active_quests = new string[ACTIVE_QUEST_COUNT];
	/// <summary>
	/// Every QuestBase found under this object in Awake. It is the pool for selection, progress
	/// lookups and cooldown updates. setup reads its length, so Awake must have run first.
	/// </summary>
	private static QuestBase[]   s_quests                  = null;
	/// <summary>
	/// Coroutine handle passed by ref to start_coroutine. on_stop_all_coroutines sets it back to
	/// null.
	/// </summary>
	private static Coroutine     s_coroutine_expiration    = null;

	// PRIVATE CLASS
	private class QuestTier : IWeightedObject
	{
		/// <summary>
		/// Weight table looked up by the integer value of TierType in cache_weight, so entry order
		/// must follow the enum's numeric order. With the listed order the chances are 45, 40 and
		/// 15 out of a total of 100.
		/// </summary>
		private static readonly int[] QUEST_REFRESH_ODDS = new int[]
		{
			45,		// Bronze
			40,		// Silver
			15,		// Gold
		};

		public TierType TierType { get; set; }
		public int Weight { get; private set; }

		public void cache_weight()
		{ Weight = QUEST_REFRESH_ODDS.value_or_default((int)TierType); }
	}

    // PUBLIC FUNCTIONS
    public static void setup()
    {
        // add_listeners unsubscribes before subscribing, so calling setup more than once does not
        // attach handlers twice.
        add_listeners();
        // One Invalid entry per slot, meaning no debug override until a debug method sets one.
        DebugQuestType = new QuestType[] { QuestType.Invalid, QuestType.Invalid, QuestType.Invalid };
        DebugTierType = TierType.Invalid;
        ActiveQuests = new QuestBase[ACTIVE_QUEST_COUNT];

        // Each quest is set up before strings are localized and before slots are restored from the
        // save.
        for (int i = 0; i < s_quests.Length; ++i)
        { s_quests[i].setup(); }
        localize_strings();

        for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        {
            s_save_keys_active_quests[i] = string.Format(SAVE_KEY_ACTIVE_QUESTS, i);
            // A slot with no saved value reads as Invalid.
            QuestType quest_type = SaveSystem.get_enum<QuestType>(s_save_keys_active_quests[i], QuestType.Invalid);
            // Array.Find returns null when no quest has the saved type. On a fresh save every slot
            // stays null, and a null slot 0 is how select_new_quests later detects the first
            // selection.
            ActiveQuests[i] = Array.Find(s_quests, x => x.QuestType == quest_type);
        }

		// On a fresh save the expiry is 0, so the coroutine skips its wait and tries to select
		// quests right away. Selection still depends on IsAvailable.
		start_expiration();
    }

    public static RewardBase get_reward()
    {
		// Returns null when quests are locked or the tier is Invalid. Refresh tokens are always
		// blacklisted from quest rewards.
		if (!IsAvailable || CurrentTierType == TierType.Invalid)
		{ return null; }
        RewardBase reward_base_result = null;
        List<PlayerResourceType> player_resource_type_blacklist = new List<PlayerResourceType>()
        {
            PlayerResourceType.TokenQuestRefresh,
        };

        // The very first reward asks for FIRST_REWARD directly. Later rewards blacklist premium
        // currency whenever can_award refuses it. The premium check is skipped on the first
        // reward, so it applies only from the second reward on.
        if (NumRewardsCollected == 0)
        { reward_base_result = RewardManager.get_reward(CurrentTierType, FIRST_REWARD, RewardSouce.Quest); }
		else if (!can_award(PlayerResourceType.CurrencyPremium))
		{ player_resource_type_blacklist.Add(PlayerResourceType.CurrencyPremium); }
        // Quest tokens are blacklisted whenever a slot's CompletionType is TokenQuest. This
        // applies to every reward, first or not.
        if (!can_award(PlayerResourceType.TokenQuest))
        { player_resource_type_blacklist.Add(PlayerResourceType.TokenQuest); }

        // Reached when no first reward was requested, or when the FIRST_REWARD request came back
        // null. In both cases the general request uses the tier and the blacklist.
        if (reward_base_result == null)
        { reward_base_result = RewardManager.get_reward(CurrentTierType, RewardSouce.Quest, player_resource_type_blacklist); }

        if (reward_base_result == null)
        { return null; }
        return reward_base_result as RewardBase;
    }

    /// <summary>
    /// Prefers the token, so premium currency is charged only when the player has no refresh token.
    /// </summary>
    public static PlayerResourceDelta get_refresh_price() { return (PlayerResourceManager.has_amount(TOKEN_REFRESH)) ? TOKEN_REFRESH : REFRESH_PRICE; }

    /// <summary>
    /// Only the first slot holding that quest type decides the result. A slot whose quest has
    /// reached its goal makes the method return false, even if a later slot held the same type.
    /// </summary>
    public static bool is_active(QuestType quest_type)
    {
        // check if any slots have this quest type AND is not yet completed
        for (int i = 0; i < ACTIVE_QUEST_COUNT; i++)
        {
            if (ActiveQuests[i] != null && ActiveQuests[i].QuestType == quest_type)
            { return ActiveQuests[i].Progress < ActiveQuests[i].Goal; }
        }
        return false;
    }

    public static void localize_strings()
    {
        for(int i = 0; i < s_quests.Length; i++)
        { s_quests[i].localize_strings(); }
    }

    public static void on_reward_collected(RewardPlayerResource reward)
    {
        // A null reward records nothing and does not raise the event.
        if (reward == null)
        { return; }
        IsRewardCollected = true;

        NumRewardsCollected++;
        // The tier drops back to Bronze after every collection. Only a refresh or the debug cycle
        // raises it again.
        CurrentTierType = TierType.Bronze;

        // The expiration coroutine stops early, without rolling over, when all quests are complete
        // but the reward is uncollected. If the expiry has already passed, restarting it here lets
        // the rollover happen now that the reward is collected.
        if (SecondsUntilQuestsExpire <= 0)
        { start_expiration(); }

        if (on_quests_reward_collected_event != null)
        { on_quests_reward_collected_event(reward); }
    }

    public static void refresh_quests()
    {
		// Nothing is charged when quests are locked or the daily cap is reached. Failed payment
		// also returns before any state changes.
		if (!IsAvailable || NumRefreshesDaily >= REFRESH_LIMIT)
		{ return; }
		PlayerResourceDelta price = get_refresh_price();
        if (!PlayerResourceManager.remove_amount(price, PlayerResourceSource.QuestRefresh))
        { return; }
        // Tier order: the debug override first, then a fixed Gold tier on the first lifetime
        // refresh, Silver on the second, and a weighted roll over QUEST_TIERS after that.
        if (DebugTierType != TierType.Invalid)
        {
            CurrentTierType = DebugTierType;
        }
        else if (NumRefreshesLifetime == 0)
        {
            // First refresh is always a Gold reward.
            CurrentTierType = TierType.Gold;
        }
        else if (NumRefreshesLifetime == 1)
        {
            // Second refresh is always a Silver reward.
            CurrentTierType = TierType.Silver;
        }
        else
        {
            QuestTier tier = WeightedObjectHelper.get_random_weighted_entry(QUEST_TIERS);
            CurrentTierType = tier.TierType;
        }

        IsRewardCollected = false;
        // Both counters rise whether the price was paid with a token or with premium currency. The
        // daily count also makes can_award refuse premium currency rewards.
        NumRefreshesDaily++;
        NumRefreshesLifetime++;
        // Replaces all three slots and resets the expiry to Main.Midnight, so a refresh also
        // restarts the day's timer.
        select_new_quests();
    }

    public override void editor_validate()
    {
        // Validates every QuestBase under this object in the editor.
        QuestBase[] quest_array = GetComponentsInChildren<QuestBase>();
        List<QuestType> quest_types = new List<QuestType>( quest_array.Length );
        for (int i = 0; i < quest_array.Length; ++i)
        {
            quest_array[i].editor_validate();
            quest_types.add_unique( quest_array[i].QuestType );
        }
    }

    // DEBUG
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void debug_cycle_quest_type( int slot )
    {
        // An out-of-range slot is ignored. The candidate list starts with Invalid, added by hand;
        // the loop over EnumList.QUEST_TYPE starts at index 1.
        if (!DebugQuestType.is_index_valid(slot))
        { return; }
        List<QuestType> quest_types = new List<QuestType>(EnumList.QUEST_TYPE.Length)
        {
            QuestType.Invalid,
        };
        for (int i = 1; i < EnumList.QUEST_TYPE.Length; i++)
        {
            // Types with no matching QuestBase are skipped. Each quest found has its Cooldown set
            // to 0 as a side effect, and is listed only if its weight is positive after that.
            QuestBase quest = Array.Find(s_quests, x => x.QuestType == EnumList.QUEST_TYPE[i]);
            if (quest == null)
            { continue; }
            quest.Cooldown = 0;
            quest.cache_weight();
            if (quest.Weight > 0)
            { quest_types.Add(quest.QuestType); }
        }
        // Moves to the next candidate and wraps to Invalid. Example: with [Invalid, A, B] and B
        // current, IndexOf gives 2, plus 1 is 3, which is out of range, so the index becomes 0. A
        // type not in the list gives -1 + 1 = 0.
        int quest_type_index = quest_types.IndexOf(DebugQuestType[slot]) + 1;
        if (!quest_types.is_index_valid(quest_type_index))
        { quest_type_index = 0; }
        DebugQuestType[slot] = quest_types[quest_type_index];
        // Applies the new choice to the slot at once. Invalid leaves the slot to the weighted
        // random pick.
        assign_quest(slot, false);
        if (on_quests_selected_event != null)
        { on_quests_selected_event(); }
    }

    /// <summary>
    /// Calls to these Conditional methods are compiled out unless DEBUG or UNITY_EDITOR is defined.
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void debug_cycle_tier_type()
    {
        // Cycles Bronze, Silver, Gold, Invalid, then back to Bronze. Any other value is left
        // unchanged.
        switch (DebugTierType)
        {
            case TierType.Bronze:
                DebugTierType = TierType.Silver;
                break;
            case TierType.Silver:
                DebugTierType = TierType.Gold;
                break;
            case TierType.Gold:
                DebugTierType = TierType.Invalid;
                break;
            case TierType.Invalid:
                DebugTierType = TierType.Bronze;
                break;
        }
        // A real tier is applied to the saved tier at once. Switching to Invalid keeps whatever
        // tier is current.
        if (DebugTierType != TierType.Invalid)
        { CurrentTierType = DebugTierType; }
        if (on_quests_selected_event != null)
        { on_quests_selected_event(); }
    }

    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void debug_expire_quests_early(double seconds)
    {
        // Restarting the coroutine makes it wait on the new time. If seconds puts the expiry more
        // than a day ahead, the coroutine pulls it back to Main.Midnight unless the player is
        // marked as a time cheater.
        TimeQuestsExpire = Main.CurrentTime + seconds;
        start_expiration();
    }

    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    public static void debug_increment_taps(int count, bool is_critical)
    {
        // Feeds taps straight into progress, bypassing the house tap listener. Critical taps also
        // count toward TapCritical.
        update_quest_progress(QuestType.TapHouse, count);
        if (is_critical)
        { update_quest_progress(QuestType.TapCritical, count); }
    }

    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    static void debug_select_new_quests(QuestType quest_type = QuestType.Invalid)
    {
        // Gives all three slots the same override, and Invalid clears all of them. While slot 0 is
        // empty, the first-time choice in assign_quest still takes priority over these overrides.
        DebugQuestType = new QuestType[] { quest_type, quest_type, quest_type };
        CurrentTierType = TierType.Bronze;
        select_new_quests();
    }

    // MonoBehaviourSingleton Functions
    protected override void on_stop_all_coroutines()
    { s_coroutine_expiration = null; }

    // LISTENERS
    static void add_listeners()
    {
        // Removing a handler that is not subscribed has no effect in C#, so unsubscribing first
        // keeps each handler attached exactly once.
        remove_listeners();
        AdvisorBase.on_advisor_count_changed_event += on_advisor_count_changed_listener;
        BuildingBase.on_building_purchase_event += on_building_purchase_listener;
        BuildingHouse.on_house_tap_event += on_house_tap_listener;
        LuckyEventManager.on_lucky_event_accepted_event += on_lucky_event_accepted_listener;
        Main.on_game_unpause_event += on_game_unpause_listener;
        PerkPrestige.on_perk_activated_event += on_perk_activated_listener;
        PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
        PlayerResource.on_crate_key_changed_event += on_crate_key_changed_listener;
        PlayerResource.on_currency_gold_empire_changed_event += on_currency_gold_empire_changed_listener;
        PlayerResource.on_currency_premium_changed_event += on_currency_premium_changed_listener;
        ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
    }

    /// <summary>
    /// Mirrors add_listeners. Each event subscribed there must also be removed here.
    /// </summary>
    static void remove_listeners()
    {
        AdvisorBase.on_advisor_count_changed_event -= on_advisor_count_changed_listener;
        BuildingBase.on_building_purchase_event -= on_building_purchase_listener;
        BuildingHouse.on_house_tap_event -= on_house_tap_listener;
        LuckyEventManager.on_lucky_event_accepted_event -= on_lucky_event_accepted_listener;
        Main.on_game_unpause_event -= on_game_unpause_listener;
        PerkPrestige.on_perk_activated_event -= on_perk_activated_listener;
        PlayerManager.on_player_prestige_complete_event -= on_player_prestige_complete_listener;
        PlayerResource.on_crate_key_changed_event -= on_crate_key_changed_listener;
        PlayerResource.on_currency_gold_empire_changed_event -= on_currency_gold_empire_changed_listener;
        PlayerResource.on_currency_premium_changed_event -= on_currency_premium_changed_listener;
        ScreenBase.on_screen_dismiss_event -= on_screen_dismiss_listener;
    }

    // PRIVATE 
    protected override void Awake()
    {
        base.Awake();
        // The quest objects must exist under this transform before GetComponentsInChildren runs,
        // or s_quests would miss them.
        Array.ForEach(m_quests, x => x.create(transform));
        s_quests = GetComponentsInChildren<QuestBase>();
    }

    static void assign_quest(int slot, bool is_first_time = false)
    {
        // An out-of-range slot is ignored. Once past this check, FIRST_QUESTS[slot] is in range as
        // well.
        if (!ActiveQuests.is_index_valid(slot))
        { return; }
        QuestBase quest_base = null;
        // Pick order: the fixed first quest, then the slot's debug override if it is not Invalid,
        // then a weighted random quest from the whole pool. If the random pick is null, the slot's
        // first quest is used. A debug type with no matching quest falls through to the random
        // pick.
        if (is_first_time)
        { quest_base = Array.Find(s_quests, x => x.QuestType == FIRST_QUESTS[slot]); }
        else if (DebugQuestType.is_index_valid(slot) && DebugQuestType[slot] != QuestType.Invalid)
        { quest_base = Array.Find(s_quests, x => x.QuestType == DebugQuestType[slot]); }
        if (quest_base == null)
        { quest_base = WeightedObjectHelper.get_random_weighted_entry(s_quests); }
        if (quest_base == null)
        { quest_base = Array.Find(s_quests, x => x.QuestType == FIRST_QUESTS[slot]); }
        // The placed quest starts its cooldown before activation. select_new_quests lowers it only
        // on later selections that leave it out.
        quest_base.Cooldown = COOLDOWN;
        quest_base.activate();
        quest_base.localize_strings();
        ActiveQuests[slot] = quest_base;
		// Placing either tap-currency quest calls the matching TapManager reset for that currency.
		if (quest_base.QuestType == QuestType.TapGoldEmpire)
		{ TapManager.reset_forced_currency_gold_empire(); }
		if (quest_base.QuestType == QuestType.TapPremium)
		{ TapManager.reset_forced_currency_premium(); }
        // Saves the type so setup can restore this slot after a restart.
        SaveSystem.set_enum(s_save_keys_active_quests[slot], quest_base.QuestType);
    }

	private static bool can_award(PlayerResourceType player_resource_type)
	{
		// Premium currency is refused after any refresh today. Any resource that a slot quest has
		// as its CompletionType is also refused. Every slot must be filled, because each one is
		// dereferenced.
		if (player_resource_type == PlayerResourceType.CurrencyPremium && NumRefreshesDaily > 0)
		{ return false; }
		for (int i = 0; i < ACTIVE_QUEST_COUNT; i++)
		{
			if (ActiveQuests[i].CompletionType == player_resource_type)
			{ return false; }
		}
		return true;
	}

    static void select_new_quests()
    {
		// Locked quests leave the slots as they are. The advisor listener retries once an advisor
		// unlock makes IsAvailable true.
		if (!IsAvailable)
		{ return; }
        IsRewardCollected = false;
        // A null slot 0 means no quests were ever chosen or restored, so every slot gets its fixed
        // first quest.
        bool is_first_time = ActiveQuests[0] == null;
        for (int i = 0; i < ACTIVE_QUEST_COUNT; i++)
        { assign_quest(i, is_first_time); }

        // Reduce cooldown for quests that are not active.
        for (int i = 0; i < s_quests.Length; ++i)
        {
            // IndexOf compares references, so only quests that are not in any slot after this
            // round lose a point of cooldown.
            if (Array.IndexOf(ActiveQuests, s_quests[i]) < 0)
            { s_quests[i].Cooldown--; }
        }
        
        // The expiry is always set to Main.Midnight, regardless of how long the previous set
        // lasted.
        TimeQuestsExpire = Main.Midnight;
        start_expiration();

        if (on_quests_selected_event != null)
        { on_quests_selected_event(); }
    }

	static void start_expiration()
	{ start_coroutine(quest_expiration_coroutine(), ref s_coroutine_expiration); }

	/// <summary>
	/// Adds delta to every slot holding that type and does nothing when no slot matches. Empty
	/// slots are skipped, but ActiveQuests itself must exist.
	/// </summary>
	static void update_quest_progress(QuestType quest_type, double delta)
    {
        for (int i = 0; i < ACTIVE_QUEST_COUNT; i++)
        {
            QuestBase quest_base = ActiveQuests[i];
            if (quest_base != null && quest_base.QuestType == quest_type)
            { quest_base.update_progress(delta); }
        }
    }

    static IEnumerator quest_expiration_coroutine()
    {
        // 24 * 60 * 60 is 86,400 seconds. An expiry more than a day away is pulled back to
        // Main.Midnight unless Main.IsTimeCheater is set.
        if (SecondsUntilQuestsExpire > 24 * 60 * 60 && !Main.IsTimeCheater)
        {
			TimeQuestsExpire = Main.Midnight;
		}
        // Waits the remaining seconds and then checks again, so a wake-up before the expiry time
        // just waits out what is left.
        while (SecondsUntilQuestsExpire > 0)
        { yield return new WaitForSeconds((float)SecondsUntilQuestsExpire); }

        // When every slot is complete and the reward is still unclaimed, the coroutine ends
        // without rolling over, so the reward stays claimable. on_reward_collected restarts it
        // later. A collected reward or any unfinished slot leads to the rollover.
        if (!IsRewardCollected)
        {
            bool is_completed = true;
            for (int i = 0; i < ACTIVE_QUEST_COUNT; i++)
            {
                QuestBase quest_base = ActiveQuests[i];
                is_completed = is_completed && (quest_base != null && quest_base.Progress >= quest_base.Goal);
            }
            if (is_completed)
            { yield break; }
        }
        // The daily refresh count resets only here, when the quests roll over.
        NumRefreshesDaily = 0;
        select_new_quests();
    }

    // LISTENERS
    static void on_advisor_count_changed_listener(AdvisorBase advisor, bool is_new_level, bool is_new_unlock, AdvisorSource source)
    {
        // Ignored before setup has created the slots.
        if (ActiveQuests.is_null_or_empty())
        { return; }
        update_quest_progress(QuestType.AcquireAdvisors, 1);
        // An advisor unlock can be the change that makes IsAvailable true, so an empty slot 0
        // triggers the first selection here.
        if (ActiveQuests[0] == null)
        { select_new_quests(); }
    }

    static void on_building_purchase_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
    {
        // Only house purchases count, one per purchase.
        if (building == null || building.BuildingType != BuildingType.House)
        { return; }
        update_quest_progress(QuestType.BuyHouses, 1);
    }

    static void on_currency_premium_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        // Only decreases count, as spending, and progress uses the size of the change. Example:
        // delta -15 adds 15. A delta of 0 passes and adds 0.
        if(delta > 0 )
        { return; }
        update_quest_progress(QuestType.SpendCurrencyPremium, Math.Abs(delta) );
    }

    static void on_crate_key_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        // Only gains count. A delta of 0 passes and adds 0.
        if (delta < 0)
        { return; }
        update_quest_progress(QuestType.AcquireCrateKeys, delta);
    }

    static void on_currency_gold_empire_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        // Only spending from the GoldEmpire source counts. -delta turns the negative change into
        // positive progress.
        if (delta > 0 || source != PlayerResourceSource.GoldEmpire)
        { return; }
        // Credits the quest for the active lineage. Any other lineage adds nothing.
        switch (KingdomManager.ActiveLineage)
        {
            case LineageType.Earth:
                update_quest_progress(QuestType.BuyGoldEmpireA, -delta);
                break;
            case LineageType.Space:
                update_quest_progress(QuestType.BuyGoldEmpireB, -delta);
                break;
            case LineageType.Jungle:
                update_quest_progress(QuestType.BuyGoldEmpireC, -delta);
                break;
        }
    }

    /// <summary>
    /// Restarting on unpause re-arms the wait against the current time.
    /// </summary>
    static void on_game_unpause_listener()
    { start_expiration(); }

    static void on_house_tap_listener(BuildingHouse.TapInfo tap_info)
    {
        if (tap_info == null)
        { return; }
        // Every tap counts once for TapHouse.
        update_quest_progress(QuestType.TapHouse, 1);
        // TapCritical also counts taps that yield a resource other than soft currency, even when
        // the tap is not critical.
        if (tap_info.IsCritical || !PlayerResourceManager.is_currency_soft(tap_info.PlayerResourceType))
        { update_quest_progress(QuestType.TapCritical, 1); }
        // Amount-based quests get the tap amount for the currency it produced. Other currencies
        // add nothing here.
        switch (tap_info.PlayerResourceType)
        {
            case PlayerResourceType.CurrencyGoldEmpire:
                update_quest_progress(QuestType.TapGoldEmpire, tap_info.Amount);
                break;
            case PlayerResourceType.CurrencyPremium:
                update_quest_progress(QuestType.TapPremium, tap_info.Amount);
                break;
            case PlayerResourceType.CurrencySoftA:
                update_quest_progress(QuestType.AcquireTapIncomeA, tap_info.Amount);
                break;
            case PlayerResourceType.CurrencySoftB:
                update_quest_progress(QuestType.AcquireTapIncomeB, tap_info.Amount);
                break;
            case PlayerResourceType.CurrencySoftC:
                update_quest_progress(QuestType.AcquireTapIncomeC, tap_info.Amount);
                break;
        }
    }

    static void on_lucky_event_accepted_listener(LuckyEvent lucky_event)
    {
        if (lucky_event == null)
        { return; }
        // Each accepted event counts once toward the general quest, plus once toward a
        // type-specific quest for the two listed types.
        update_quest_progress(QuestType.AcceptLuckyEvents, 1);
        switch (lucky_event.LuckyEventType)
        {
            case LuckyEventType.MaturationIncome:
                update_quest_progress(QuestType.AcceptLuckyEventsMaturationIncome, 1);
                break;
            case LuckyEventType.TapCrit:
                update_quest_progress(QuestType.AcceptLuckyEventsTapCrit, 1);
                break;
        }
    }

    private static void on_perk_activated_listener(PerkPrestige perk)
    {
        if (perk == null)
        { return; }
        // One perk counts once toward the quest for the perk's lineage.
        switch (perk.LineageType)
        {
            case LineageType.Earth:
                update_quest_progress(QuestType.BuyPerksA, 1);
                break;
            case LineageType.Space:
                update_quest_progress(QuestType.BuyPerksB, 1);
                break;
            case LineageType.Jungle:
                update_quest_progress(QuestType.BuyPerksC, 1);
                break;
        }
    }

    static void on_player_prestige_complete_listener (bool is_reset, PlayerResourceDelta currency_prestige_delta)
	{
		// The prestige currency amount is credited to the matching lineage quest. Other resource
		// types add nothing.
		double amount = currency_prestige_delta.Amount;
		switch (currency_prestige_delta.PlayerResourceType)
		{
			case PlayerResourceType.CurrencyPrestigeA:
				update_quest_progress(QuestType.AcquireCurrencyPrestigeA, amount);
				break;
			case PlayerResourceType.CurrencyPrestigeB:
				update_quest_progress(QuestType.AcquireCurrencyPrestigeB, amount);
				break;
			case PlayerResourceType.CurrencyPrestigeC:
				update_quest_progress(QuestType.AcquireCurrencyPrestigeC, amount);
				break;
		}
	}

	/// <summary>
	/// Restarting on screen dismiss re-arms the wait against the current time.
	/// </summary>
	static void on_screen_dismiss_listener(ScreenBase screen)
	{ start_expiration(); }

    // UNIT TEST
    static bool unit_test_IsAvailable()
    {
        Unit.test(IsAvailable == false);
		Unit.test(IsAvailable == false);
		Unit.test(IsAvailable == true);
        return true;
    }

    static bool unit_test_CurrentTierType()
    {
        Unit.test(CurrentTierType != TierType.Invalid);
        Unit.test(CurrentTierType == TierType.Bronze);
        CurrentTierType = TierType.Silver;
        Unit.test(CurrentTierType == TierType.Silver);
        CurrentTierType = TierType.Gold;
        Unit.test(CurrentTierType == TierType.Gold);
        return true;
    }

    static bool unit_test_TotalProgress()
    {
        Unit.test(TotalProgress == 0.0);
        for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        {
            QuestBase quest_base = ActiveQuests[i];
            if (quest_base != null)
            { Unit.test(quest_base.Progress == 0.0); }
        }
        return true;
    }

	static bool unit_test_DescriptionUnavailable()
	{
		Unit.test(DescriptionUnavailable == Localization.Get("DESCRIPTION_LOCKED_KEEP_PLAYING"));
		Unit.test(DescriptionUnavailable == Localization.Get("DESCRIPTION_LOCKED_ADVISOR"));
		Unit.test(string.IsNullOrEmpty(DescriptionUnavailable));
		return true;
	}

	static bool unit_test_IsRewardAvailable()
    {
        // Fills each slot to its Goal and expects the reward to become available. After a Bronze
        // reward is collected, it expects the reward to be unavailable, because IsRewardCollected
        // is now set.
        Unit.test(!IsRewardAvailable);
        Unit.test(!ActiveQuests.is_null_or_empty());
        for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        {
            QuestBase quest_base = ActiveQuests[i];
            Unit.test(quest_base != null);
            quest_base.update_progress(quest_base.Goal);
        }
        Unit.test(IsRewardAvailable);
		CurrentTierType = TierType.Bronze;
		on_reward_collected(get_reward() as RewardPlayerResource);
        Unit.test(!IsRewardAvailable);
        return true;
    }

    static bool unit_test_IsRewardCollected()
    {
        Unit.test(IsRewardCollected == false);
        IsRewardCollected = true;
        Unit.test(IsRewardCollected == true);
        return true;
    }

    static bool unit_test_NumRewardsCollected()
    {
        Unit.test(NumRewardsCollected == 0);
        NumRewardsCollected = 10;
        Unit.test(NumRewardsCollected == 10);
        return true;
    }

    static bool unit_test_NumRefreshesDaily()
    {
        Unit.test(NumRefreshesDaily == 0);
        NumRefreshesDaily = 10;
        Unit.test(NumRefreshesDaily == 10);
        return true;
    }

    static bool unit_test_NumRefreshesLifetime()
    {
        Unit.test(NumRefreshesLifetime == 0);
        NumRefreshesLifetime = 10;
        Unit.test(NumRefreshesLifetime == 10);
        return true;
    }
    
    static bool unit_test_SecondsUntilQuestsExpire()
	{
		Unit.test((SecondsUntilQuestsExpire >= 0));
		Unit.test(SecondsUntilQuestsExpire == TimeQuestsExpire - Main.CurrentTime);
        return true;
    }

    static bool unit_test_TimeQuestsExpire()
    {
        Unit.test(TimeQuestsExpire == 0);
        TimeQuestsExpire = Main.CurrentTime;
        Unit.test(TimeQuestsExpire == Main.CurrentTime);
        return true;
    }

    static bool unit_test_setup()
    {
        setup();
        Unit.test(!DebugQuestType.is_null_or_empty());
        Unit.test(DebugTierType == TierType.Invalid);
        Unit.test(!ActiveQuests.is_null_or_empty());
        Unit.test(ActiveQuests.Length == ACTIVE_QUEST_COUNT);
        Unit.test(!s_quests.is_null_or_empty());
        Unit.test(s_coroutine_expiration == null);
        return true;
    }

    static bool unit_test_get_reward()
    {
        RewardBase reward = get_reward();
        Unit.test(reward == null);
		reward = get_reward();
		Unit.test(reward != null);
        return true;
    }

	static bool unit_test_get_refresh_price()
	{
		Unit.test(get_refresh_price() == REFRESH_PRICE);
		PlayerResourceManager.add_amount(TOKEN_REFRESH, PlayerResourceSource.UnitTest);
		Unit.test(get_refresh_price() == TOKEN_REFRESH);
		return true;
	}

	static bool unit_test_is_active()
    {
        for (int i = 0; i < EnumList.QUEST_TYPE.Length; ++i)
        { Unit.test(!is_active(EnumList.QUEST_TYPE[i])); }
        for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        {
            QuestBase quest_base = ActiveQuests[i];
            Unit.test(quest_base != null);
            Unit.test(is_active(quest_base.QuestType));
        }
        return true;
    }

    static bool unit_test_localize_strings()
    {
        localize_strings();
        for (int i = 0; i < s_quests.Length; ++i)
        { Unit.test(!string.IsNullOrEmpty(s_quests[i].Description)); }
        return true;
    }

    static bool unit_test_on_reward_collected()
    {
        on_reward_collected(get_reward() as RewardPlayerResource);
        Unit.test(!IsRewardCollected);
        Unit.test(NumRewardsCollected == 0);
        Unit.test(CurrentTierType == TierType.Bronze);
        Unit.test(s_coroutine_expiration == null);

        on_reward_collected(get_reward() as RewardPlayerResource);
        Unit.test(IsRewardCollected);
        Unit.test(NumRewardsCollected > 0);
        Unit.test(CurrentTierType == TierType.Bronze);
        Unit.test(s_coroutine_expiration != null);
        return true;
    }

    static bool unit_test_refresh_quests()
    {
        // Expects the two calls without funds to change nothing. With funds, the first and second
        // lifetime refreshes should give the fixed Gold and Silver tiers.
        refresh_quests();
        Unit.test(NumRefreshesDaily == 0);
        refresh_quests();
        Unit.test(NumRefreshesDaily == 0);
		PlayerResourceManager.add_amount(get_refresh_price(), PlayerResourceSource.UnitTest);
		refresh_quests();
        Unit.test(NumRefreshesDaily == 1);
		Unit.test(NumRefreshesLifetime == 1);
		Unit.test(CurrentTierType == TierType.Gold);
		PlayerResourceManager.add_amount(get_refresh_price(), PlayerResourceSource.UnitTest);
		refresh_quests();
		Unit.test(NumRefreshesDaily == 2);
		Unit.test(NumRefreshesLifetime == 2);
		Unit.test(CurrentTierType == TierType.Silver);
		for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        {
            QuestBase quest_base = ActiveQuests[i];
            Unit.test(quest_base != null);
            Unit.test(quest_base.Progress == 0.0);
        }
        return true;
    }

    static bool unit_test_on_stop_all_coroutines()
    {
        Unit.test(s_coroutine_expiration == null);
        return true;
    }

    static bool unit_test_assign_quest()
    {
        for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        { assign_quest(i, false); }
        for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        { Unit.test(ActiveQuests[i] != null); }
        return true;
    }

	static bool unit_test_can_award()
	{
		// With one refresh today, premium currency must be refused. Completing every slot quest
		// then checks that TokenQuest is refused while the active soft currency is still allowed.
		NumRefreshesDaily = 1;
		Unit.test(!can_award(PlayerResourceType.CurrencyPremium));
        PlayerResourceManager.add_amount(PlayerResourceType.TokenQuest, 100, PlayerResourceSource.UnitTest);
        for (int i = 0; i < ActiveQuests.Length; i++)
        {
            QuestBase quest_to_complete = ActiveQuests[i];
            quest_to_complete.complete_now();
        }
		Unit.test(!can_award(PlayerResourceType.TokenQuest));
		Unit.test(can_award(KingdomManager.ActiveCurrencySoft));
		return true;
	}

    static bool unit_test_select_new_quests()
    {
        select_new_quests();
        for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        { Unit.test(ActiveQuests[i] == null); }
        select_new_quests();
        Unit.test(!IsRewardCollected);
		Unit.test(GameHelperTycoon.approximately(TimeQuestsExpire, Main.Midnight, 0.15));
		Unit.test(s_coroutine_expiration != null);
		for (int i = 0; i < ACTIVE_QUEST_COUNT; ++i)
        { Unit.test(ActiveQuests[i] != null); }
        return true;
    }

    static bool unit_test_update_quest_progress()
    {
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
			// Quests with a goal above 1 get half their goal. Others get the full goal.
			double test_progress = quest.Goal * (quest.Goal > 1 ? 0.5 : 1);
			// extreme values will instantly complete quest for next test, so give
			// it a 50% completion which will still be reasonable for some meta 
			// quests.
			update_quest_progress(quest.QuestType, test_progress);
            Unit.test(quest.Progress == test_progress);
        }
        return true;
    }

    static bool unit_test_start_expiration()
    {
        Unit.test(s_coroutine_expiration == null);
        start_expiration();
        Unit.test(s_coroutine_expiration == null);
        start_expiration();
        Unit.test(s_coroutine_expiration != null);
        return true;
    }

    static bool unit_test_quest_expiration_coroutine()
    {
        return true;
    }

    static bool unit_test_on_advisor_count_changed_listener()
    {
        on_advisor_count_changed_listener(null, true, true, AdvisorSource.Debug);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress > 0);
        }
        return true;
    }

    static bool unit_test_on_building_purchase_listener()
    {
        on_building_purchase_listener(BuildingManager.get_house(KingdomType.MotoCity), null);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress > 0);
        }
        return true;
    }

    static bool unit_test_on_currency_premium_changed_listener()
    {
        on_crate_key_changed_listener(null, -1, PlayerResourceSource.UnitTest);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress == 0);
        }
        on_crate_key_changed_listener(null, 1.0, PlayerResourceSource.UnitTest);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress > 0);
        }
        return true;
    }

    static bool unit_test_on_crate_key_changed_listener()
    {
        on_crate_key_changed_listener(null, -1, PlayerResourceSource.UnitTest);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress == 0);
        }
        on_crate_key_changed_listener(null, 1.0, PlayerResourceSource.UnitTest);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress > 0);
        }
        return true;
    }

    static bool unit_test_on_currency_gold_empire_changed_listener()
    {
        on_currency_gold_empire_changed_listener(null, 1, PlayerResourceSource.GoldEmpire);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress == 0);
        }
        on_currency_gold_empire_changed_listener(null, -1, PlayerResourceSource.GoldEmpire);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress > 0);
        }
        return true;
    }

    static bool unit_test_on_game_unpause_listener()
    {
        on_game_unpause_listener();
        Unit.test(s_coroutine_expiration != null);
        return true;
    }

    static bool unit_test_on_house_tap_listener()
    {
        BuildingHouse.TapInfo tap_info = new BuildingHouse.TapInfo(BuildingManager.get_house(KingdomType.DustValley));
        tap_info.IsCritical = true;
        tap_info.Amount = 1.0;
        on_house_tap_listener(tap_info);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress != 0);
        }
        tap_info.PlayerResourceType = PlayerResourceType.CurrencyGoldEmpire;
        on_house_tap_listener(tap_info);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress > 0);
        }
        return true;
    }

    static bool unit_test_on_lucky_event_accepted_listener()
    {
        LuckyEvent lucky_event = new LuckyEvent(
            new LuckyEventDefinition(LuckyEventType.MaturationIncome, LuckyEventSize.Small, 2, 30), 
            LineageType.Earth, 
            LuckyEventDoubling.None);
        on_lucky_event_accepted_listener(lucky_event);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress != 0);
        }
        on_lucky_event_accepted_listener(lucky_event);
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress > 0);
        }
        return true;
    }

    static bool unit_test_on_perk_activated_listener()
    {
        on_perk_activated_listener(PerkManager.get_perks(LineageType.Earth).first());
        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress != 0);
        }
        return true;
    }

    static bool unit_test_on_player_prestige_complete_listener()
    {
        on_player_prestige_complete_listener(true, new PlayerResourceDelta(PlayerResourceType.CurrencyPrestigeA, 1));

        for (int i = 0; i < ActiveQuests.Length; ++i)
        {
            QuestBase quest = ActiveQuests[i];
            Unit.test(quest.Progress != 0);
        }
        return true;
    }

    static bool unit_test_on_screen_dismiss_listener()
    {
		on_screen_dismiss_listener(null);
        Unit.test(s_coroutine_expiration != null);
        return true;
    }

	/// <summary>
	/// Unsubscribes before subscribing so the start listener stays attached exactly once.
	/// </summary>
	static void unit_test_add_listener ()
	{
		UnitTestManager.on_unit_test_start_event -= on_unit_test_start_listener;
		UnitTestManager.on_unit_test_start_event += on_unit_test_start_listener;
	}
	
	static void on_unit_test_start_listener ()
	{
		// Stopping coroutines clears the expiration handle through on_stop_all_coroutines. The
		// debug overrides and slots are then reset, so each test starts with no quests and no
		// overrides.
		stop_all_coroutines();
		DebugQuestType = new QuestType[] { QuestType.Invalid, QuestType.Invalid, QuestType.Invalid };
		DebugTierType = TierType.Invalid;
		ActiveQuests = new QuestBase[ACTIVE_QUEST_COUNT];
	}
}
