using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//
// Data
//

public class PlayerResourceManager : MonoBehaviourSingleton<PlayerResourceManager> {
	[SerializeField]
	List<PlayerResource> m_resources;

	static Dictionary<PlayerResourceType, PlayerResource> s_resource_map = new Dictionary<PlayerResourceType, PlayerResource>();
	static Coroutine s_coroutine_reset_daily_currency = null;
	static string[] s_currency_premium_history = null;
	static int s_currency_premium_history_index = 0;

	public static event Action<PlayerResourceType, double> on_player_resource_patch_event = null;

	const int NUM_CURRENCY_PREMIUM_HISTORY = 100;
	const string CURRENCY_PREMIUM_TEMPLATE_EARNED = "+{0} from {1} [{2}]";
	const string CURRENCY_PREMIUM_TEMPLATE_SPENT = "{0} on {1} [{2}]";

	const string SAVE_KEY_CURRENCY_PREMIUM_HISTORY = "PlayerResourceManager::CurrencyPremiumHistory";
	const string SAVE_KEY_TIME_FREE_CURRENCY_LIMIT_RESET = "PlayerResourceManager::TimeDailyCurrencyReset";

	public static double TimeDailyCurrencyReset {
		get {
			return SaveSystem.get_double(SAVE_KEY_TIME_FREE_CURRENCY_LIMIT_RESET, 0d);
		}
		set {
			SaveSystem.set_double(SAVE_KEY_TIME_FREE_CURRENCY_LIMIT_RESET, value);
		}
	}

	protected override void Awake() {
		base.Awake();
		for (int i = 0; i < m_resources.Count; ++i) {
			s_resource_map[m_resources[i].PlayerResourceType] = m_resources[i];
		}
	}

	//
	// Static Methods
	//

	public static void setup() {
		add_listeners();
		var resources = Data.m_resources;
		for (int i = 0; i < resources.Count; ++i) {
			var resource = Data.m_resources[i];
			resource.setup();
			if (is_income_multiplier(resource.PlayerResourceType) && resource.Amount < 1d) {
				resource.patch_amount(1d);
			}
		}
		load_currency_premium_history();
		start_coroutine(reset_daily_currency_coroutine(), ref s_coroutine_reset_daily_currency);
	}

	//
	// Methods
	//

	public static bool is_currency_festival(PlayerResourceDelta player_resource) {
		return player_resource != null ? is_currency_festival(player_resource.PlayerResourceType) : false;
	}

	public static bool is_currency_festival(PlayerResourceType player_resource_type) {
		switch (player_resource_type) {
			case PlayerResourceType.CurrencyFestivalEaster:
			case PlayerResourceType.CurrencyFestivalSummer:
			case PlayerResourceType.CurrencyFestivalMotoCity:
			case PlayerResourceType.CurrencyFestivalHalloween:
			case PlayerResourceType.CurrencyFestivalThanksgiving:
			case PlayerResourceType.CurrencyFestivalChristmas:
			case PlayerResourceType.CurrencyFestivalCapitalistHill:
			case PlayerResourceType.CurrencyFestivalSuperBowl:
			case PlayerResourceType.CurrencyFestivalValentines:
			case PlayerResourceType.CurrencyFestivalStPatricks:
			case PlayerResourceType.CurrencyFestivalSpring:
			case PlayerResourceType.CurrencyFestivalFathersDay:
				return true;
		}
		return false;
	}

	public static bool is_currency_prestige(PlayerResourceDelta player_resource) {
		return player_resource != null ? is_currency_prestige(player_resource.PlayerResourceType) : false;
	}

	public static bool is_currency_prestige(PlayerResourceType player_resource_type) {
		switch (player_resource_type) {
			case PlayerResourceType.CurrencyPrestigeA:
			case PlayerResourceType.CurrencyPrestigeB:
			case PlayerResourceType.CurrencyPrestigeC:
				return true;
		}
		return false;
	}

	public static bool is_currency_soft(PlayerResourceDelta player_resource) {
		return player_resource != null ? is_currency_soft(player_resource.PlayerResourceType) : false;
	}

	public static bool is_currency_soft(PlayerResourceType player_resource_type) {
		switch (player_resource_type) {
			case PlayerResourceType.CurrencySoftA:
			case PlayerResourceType.CurrencySoftB:
			case PlayerResourceType.CurrencySoftC:
				return true;
		}
		return false;
	}

	public static bool is_incentivized(PlayerResourceSource player_resource_type) {
		switch (player_resource_type) {
			case PlayerResourceSource.AdVideo:
			case PlayerResourceSource.IronSource:
			case PlayerResourceSource.Tapjoy:
				return true;
		}
		return false;
	}

	public static bool is_income_multiplier(PlayerResourceDelta player_resource) {
		return player_resource != null ? is_income_multiplier(player_resource.PlayerResourceType) : false;
	}

	public static bool is_income_multiplier(PlayerResourceType player_resource_type) {
		switch (player_resource_type) {
			case PlayerResourceType.IncomeMultiplierA:
			case PlayerResourceType.IncomeMultiplierB:
			case PlayerResourceType.IncomeMultiplierC:
				return true;
		}
		return false;
	}

	public static bool is_product(PlayerResourceSource source) {
		switch (source) {
			case PlayerResourceSource.ProductGacha:
			case PlayerResourceSource.ProductGoldEmpire:
			case PlayerResourceSource.ProductInterstitial:
			case PlayerResourceSource.ProductShop:
				return true;
		}
		return false;
	}

	public static bool is_token(PlayerResourceDelta player_resource) {
		return player_resource != null ? is_token(player_resource.PlayerResourceType) : false;
	}

	public static bool is_token(PlayerResourceType player_resource_type) {
		switch (player_resource_type) {
			case PlayerResourceType.TokenPrestige:
			case PlayerResourceType.TokenProfitBoost:
			case PlayerResourceType.TokenQuest:
			case PlayerResourceType.TokenQuestRefresh:
			case PlayerResourceType.TokenProductCurrencySoft:
			case PlayerResourceType.TokenFortuneWheel:
			case PlayerResourceType.TokenGachaBronze:
			case PlayerResourceType.TokenGachaSilver:
			case PlayerResourceType.TokenGachaGold:
				return true;
		}
		return false;
	}

	public static bool is_token_gacha(PlayerResourceDelta player_resource) {

		return player_resource != null ? is_token_gacha(player_resource.PlayerResourceType) : false;
	}

	public static bool is_token_gacha(PlayerResourceType player_resource_type) {
		switch (player_resource_type) {
			case PlayerResourceType.TokenGachaBronze:
			case PlayerResourceType.TokenGachaSilver:
			case PlayerResourceType.TokenGachaGold:
				return true;
		}
		return false;
	}

	public static PlayerResourceType get_player_resource_type(string player_resource_string) {
		if (string.IsNullOrEmpty(player_resource_string))
			return PlayerResourceType.Invalid;
		try {
			return (PlayerResourceType) Enum.Parse(typeof(PlayerResourceType), player_resource_string, true);
		} catch(Exception) {
			//Hacky because this lookup before was "by storage ordinal" (literally comparing PlayerResourceType::* .ToString() 's to these strings)
			switch(player_resource_string) {
				case "CurrencySoft":
					return PlayerResourceType.CurrencySoftA;
				case "GachaSoftOneFive":
					return PlayerResourceType.TokenGachaBronze;
				case "GachaPremiumOneFive":
					return PlayerResourceType.TokenGachaSilver;
				case "GachaPremiumThreeFive":
					return PlayerResourceType.TokenGachaGold;
				case "PrestigeWithoutReset":
					return PlayerResourceType.TokenPrestige;
				case "ProfitBoostRefill":
					return PlayerResourceType.TokenProfitBoost;
				case "QuestCompletion":
					return PlayerResourceType.TokenQuest;
			}
		}
		return PlayerResourceType.Invalid;
	}
	
	public static void add_amount(List<PlayerResourceDelta> list, PlayerResourceSource source) {
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i) {
			add_amount(list[i], source);
		}
	}

	public static void add_amount(PlayerResourceDelta data, PlayerResourceSource source) {
		if (data != null) {
			add_amount(data.PlayerResourceType, data.Amount, source);
		}
	}

	public static void add_amount(PlayerResourceType player_resource_type, double delta, PlayerResourceSource source) {
		if (delta == 0d) return;
		if (is_valid(player_resource_type) == false) return;
		if (delta < 0d) return;

		// We only ever want to add if what we're adding is correct
		if (is_currency_festival(player_resource_type) && (player_resource_type != FestivalManager.ActiveCurrencyFestival)) {
			return;
		}

		if (is_income_multiplier(player_resource_type)) {
			delta -= (get_amount(player_resource_type) == 1d) ? 1d : 0d;
		}

		s_resource_map[player_resource_type].change_amount(delta, source);
	}

	public static bool remove_amount(PlayerResourceType player_resource_type, double delta, PlayerResourceSource source) {
		if (delta == 0d) return false;
		if (is_valid(player_resource_type) == false) return false;
		if (delta < 0d) return false;
		if (is_amount_valid(player_resource_type) == false) return false;

		var player_resource = s_resource_map[player_resource_type];
		if (player_resource.has_amount(delta)) {
			player_resource.change_amount(-delta, source);
			return true;
		}

		return false;
	}

	public static bool remove_all(PlayerResourceType player_resource_type, PlayerResourceSource source) {
		if (is_valid(player_resource_type) == false) return false;
		return PlayerResourceManager.remove_amount(player_resource_type, s_resource_map[player_resource_type].Amount, source);
	}

	// Used for dev-console
	public static string[] fetch_currency_premium_history() {
		save_currency_premium_history();
		return s_currency_premium_history;
	}

	public static double get_amount(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return 0d;
		return s_resource_map[player_resource_type].Amount;
	}

	public static double get_amount_start(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return 0d;
		return s_resource_map[player_resource_type].AmountStart;
	}

	public static double get_amount_daily_lucky_event(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return 0d;
		return s_resource_map[player_resource_type].AmountDailyLuckyEvent;
	}

	public static double get_amount_daily_tap(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return 0d;
		return s_resource_map[player_resource_type].AmountDailyTap;
	}

	public static double get_limit_daily_lucky_event(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return 0d;
		return s_resource_map[player_resource_type].LimitDailyLuckyEvent;
	}

	public static double get_limit_daily_tap(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return 0d;
		return s_resource_map[player_resource_type].LimitDailyTap;
	}

	public static double get_amount_max(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return 0d;
		return s_resource_map[player_resource_type].AmountMax;
	}

	public static double get_amount_since_prestige(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return 0d;
		return s_resource_map[player_resource_type].AmountSincePrestige;
	}

	public static bool has_amount(PlayerResourceDelta data) {
		if (data == null) return false;
		return PlayerResourceManager.has_amount(data.PlayerResourceType, data.Amount);
	}

	public static bool has_amount(PlayerResourceType player_resource_type, double quantity = 1d) {
		if (is_valid(player_resource_type) == false) return false;
		return is_amount_valid(player_resource_type) && s_resource_map[player_resource_type].has_amount(quantity);
	}

	public static bool is_amount_maxed(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return false;
		return s_resource_map[player_resource_type].IsMaxed;
	}

	public static bool is_any_amount_maxed() {
		foreach (var entry in s_resource_map) {
			if (entry.Value.IsMaxed) {
				return true;
			}
		}
		return false;
	}

	public static bool is_at_daily_limit_lucky_event(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return false;
		return s_resource_map[player_resource_type].HasReachedDailyLimitLuckyEvent;
	}

	public static bool is_at_daily_limit_tap(PlayerResourceType player_resource_type) {
		if (is_valid(player_resource_type) == false) return false;
		return s_resource_map[player_resource_type].HasReachedDailyLimitTap;
	}

	public static bool is_valid(PlayerResourceType player_resource_type) {
		return s_resource_map.ContainsKey(player_resource_type);
	}

	public static void patch_amount(PlayerResourceType player_resource_type, double amount, bool send_event = false) {
		if (is_valid(player_resource_type) == false) return;

		var player_resource = s_resource_map[player_resource_type];
		var delta = amount - player_resource.Amount;

		player_resource.patch_amount(amount);

		if (player_resource_type == PlayerResourceType.CurrencyPremium) {
			on_currency_premium_changed_listener(player_resource, delta, PlayerResourceSource.Patch);
		}

		// This is used to determine if vanilla ProfitBooster reappears when VIP reset
		if (send_event && on_player_resource_patch_event != null) {
			on_player_resource_patch_event(player_resource_type, amount);
		}
	}

	public static void refresh() {
		var collection = Data.m_resources;
		for (int i = 0; i < collection.Count; ++i) {
			collection[i].refresh();
		}
	}

	public static bool remove_amount(PlayerResourceDelta data, PlayerResourceSource source) {
		if (data == null) return false;
		return PlayerResourceManager.remove_amount(data.PlayerResourceType, data.Amount, source);
	}

	//For the Tycoon OG Player Id command handling
	public static void set_amount(PlayerResourceType player_resource_type, double amount, PlayerResourceSource source) {
		remove_all(player_resource_type, source);
		add_amount(player_resource_type, amount, source);
	}

	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_reset_all() {
		foreach (var entry in s_resource_map) {
			patch_amount(entry.Key, entry.Value.AmountStart, true);
		}
	}

	[System.Diagnostics.Conditional("DEBUG")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_reset_daily_currency_amounts() {
		foreach (var entry in s_resource_map) {
			entry.Value.reset_amount_daily();
		}
	}

	//
	// Editor Methods
	//
	#if UNITY_EDITOR
		public override void editor_validate() {
			m_resources.ForEach(x => {
			});
			m_resources.Sort((x, y) => x.EditorDisplayName.CompareTo(y.EditorDisplayName));
		}
	#endif // UNITY_EDITOR

	//
	// Editor static Methods
	//
	#if UNITY_EDITOR
		public static bool editor_is_valid(PlayerResourceType player_resource_type) {
			var go = UnityEngine.GameObject.Find("PlayerResourceManager");
			if (go == null) return false;

			var player_resource_manager = go.GetComponent<PlayerResourceManager>();
			if (player_resource_manager == null) return false;

			return player_resource_manager.m_resources.Find(x => x.PlayerResourceType == player_resource_type) != null;
		}
	#endif // UNITY_EDITOR

	//
	// Coroutines
	// 

	protected override void on_stop_all_coroutines() {
		s_coroutine_reset_daily_currency = null;
	}

	//
	// Private
	//

	static void add_listeners() {
		remove_listeners();
		Main.on_game_pause_event += on_game_pause_listener;
		Main.on_game_unpause_event += on_game_unpause_listener;
		PlayerResource.on_currency_premium_changed_event += on_currency_premium_changed_listener;
	}

	static void remove_listeners() {
		Main.on_game_pause_event -= on_game_pause_listener;
		Main.on_game_unpause_event -= on_game_unpause_listener;
		PlayerResource.on_currency_premium_changed_event -= on_currency_premium_changed_listener;
	}

	static bool is_amount_valid(PlayerResourceType player_resource_type) {
		if (is_currency_soft(player_resource_type)) return true; // currency_soft does not use new statistics

		if (Statistics.DIRTY_PLAYER_RESOURCE[player_resource_type]) {
			return false;
		}

		var player_resource = s_resource_map[player_resource_type];

		var player_resource_amount = player_resource.Amount;
		if (player_resource_amount > 1e13) return true;

		var concurrency_threshold = Math.Max(10d, player_resource.AmountStart);
		if (player_resource_amount == 0d || player_resource_amount <= concurrency_threshold) return true;

		var diff_1 = Math.Floor(Statistics.get_num_acquired(player_resource_type) + player_resource.AmountStart);
		var diff_2 = Math.Floor(Statistics.get_num_spent(player_resource_type));
		var diff = Math.Floor(diff_1 - diff_2);
		
		if (GameHelperTycoon.approximately(diff, player_resource_amount, concurrency_threshold) == false) {
			// Do not use GameHelper.approximately because it compares too loosely
			patch_amount(player_resource_type, Math.Min(Math.Max(0d, diff), player_resource_amount), true);
			Statistics.patch_player_resource(player_resource_type, diff_2 + player_resource.Amount);
			return false;
		}
		
		return true;
	}

	static void save_currency_premium_history() {
		SaveSystem.set_string(SAVE_KEY_CURRENCY_PREMIUM_HISTORY, string.Join("|", s_currency_premium_history));
	}

	static void load_currency_premium_history() {
		s_currency_premium_history_index = 0;
		s_currency_premium_history = new string[NUM_CURRENCY_PREMIUM_HISTORY];
		var joined_string = SaveSystem.get_string(SAVE_KEY_CURRENCY_PREMIUM_HISTORY, string.Empty);
		var list = joined_string.Split('|');
		foreach (string currency_premium_string in list) {
			if (string.IsNullOrEmpty(currency_premium_string) == false) {
				s_currency_premium_history[s_currency_premium_history_index++] = currency_premium_string;
			}
		}
	}

	static IEnumerator reset_daily_currency_coroutine() {
		yield return GameHelperTycoon.WAIT_FOR_SECONDS_05;
		if (TimeDailyCurrencyReset < Main.InstallTime) TimeDailyCurrencyReset = Main.Midnight;
		while (true) {
			if (TimeDailyCurrencyReset > Main.CurrentTime) {
				yield return new WaitForSeconds((float) Main.SecondsUntilMidnight);
			}
			TimeDailyCurrencyReset = Main.Midnight;
			foreach (var entry in s_resource_map) {
				entry.Value.reset_amount_daily();
			}
			yield return null;
		}
	}

	static void on_currency_premium_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source) {
		s_currency_premium_history_index = UnityEngine.Mathf.Clamp(s_currency_premium_history_index, 0, NUM_CURRENCY_PREMIUM_HISTORY - 1);

		var template = delta > 0d ? CURRENCY_PREMIUM_TEMPLATE_EARNED : CURRENCY_PREMIUM_TEMPLATE_SPENT;
		string player_resource_source_string = EnumCache.PLAYER_RESOURCE_SOURCE[source].ToString();
		var message = string.Format(template, delta.ToString("N0"), player_resource_source_string, player_resource.Amount);
		if (s_currency_premium_history_index == NUM_CURRENCY_PREMIUM_HISTORY - 1) {
			var temp = new string[NUM_CURRENCY_PREMIUM_HISTORY];
			Array.Copy(s_currency_premium_history, 1, temp, 0, NUM_CURRENCY_PREMIUM_HISTORY - 1);
			s_currency_premium_history = temp;
			s_currency_premium_history[s_currency_premium_history_index] = message;
		} else {
			s_currency_premium_history[s_currency_premium_history_index++] = message;
		}
	}

	static void on_game_pause_listener() {
		save_currency_premium_history();
	}

	static void on_game_unpause_listener() {
		start_coroutine(reset_daily_currency_coroutine(), ref s_coroutine_reset_daily_currency);
	}

#if TEST_UNIT
	static bool unit_test_TimeDailyCurrencyReset() {
		Unit.test(TimeDailyCurrencyReset == 0d);
		TimeDailyCurrencyReset = Main.CurrentTime;
		Unit.test(TimeDailyCurrencyReset == Main.CurrentTime);

		return true;
	}

	static bool unit_test_setup() {
		setup();
		var resources = Data.m_resources;
		for (int i = 0; i < resources.Count; ++i) {
			var resource = Data.m_resources[i];
			if (is_income_multiplier(resource.PlayerResourceType)) {
				Unit.test(resource.Amount == 1d);
			}
		}
		Unit.test(s_currency_premium_history.is_null_or_empty() == false);
		Unit.test(s_coroutine_reset_daily_currency != null);

		return true;
	}

	static bool unit_test_is_currency_festival() {
		Unit.test(is_currency_festival((PlayerResourceDelta) null) == false);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_currency_festival(player_resource_type) == EnumCache.PLAYER_RESOURCE_TYPE[player_resource_type].StartsWith("CurrencyFestival"));
		}

		return true;
	}

	static bool unit_test_is_currency_prestige() {
		Unit.test(is_currency_prestige((PlayerResourceDelta) null) == false);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_currency_prestige(player_resource_type) == EnumCache.PLAYER_RESOURCE_TYPE[player_resource_type].StartsWith("CurrencyPrestige"));
		}

		return true;
	}

	static bool unit_test_is_currency_soft() {
		Unit.test(is_currency_soft((PlayerResourceDelta) null) == false);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_currency_soft(player_resource_type) == EnumCache.PLAYER_RESOURCE_TYPE[player_resource_type].StartsWith("CurrencySoft"));
		}

		return true;
	}

	static bool unit_test_is_incentivized() {
		Unit.test(is_incentivized(PlayerResourceSource.AdVideo));
		Unit.test(is_incentivized(PlayerResourceSource.IronSource));
		Unit.test(is_incentivized(PlayerResourceSource.Tapjoy));

		return true;
	}

	static bool unit_test_is_income_multiplier() {
		Unit.test(is_income_multiplier((PlayerResourceDelta) null) == false);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_income_multiplier(player_resource_type) == EnumCache.PLAYER_RESOURCE_TYPE[player_resource_type].StartsWith("IncomeMultiplier"));
		}

		return true;
	}

	static bool unit_test_is_product() {
		for (int i = 0; i < EnumList.PLAYER_RESOURCE_SOURCE.Length; ++i) {
			var source = EnumList.PLAYER_RESOURCE_SOURCE[i];
			Unit.test(is_product(source) == EnumCache.PLAYER_RESOURCE_SOURCE[source].StartsWith("Product"));
		}

		return true;
	}

	static bool unit_test_is_token() {
		Unit.test(is_token((PlayerResourceDelta) null) == false);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_token(player_resource_type) == EnumCache.PLAYER_RESOURCE_TYPE[player_resource_type].StartsWith("Token"));
		}

		return true;
	}

	static bool unit_test_is_token_gacha() {
		Unit.test(is_token_gacha((PlayerResourceDelta) null) == false);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_token_gacha(player_resource_type) == EnumCache.PLAYER_RESOURCE_TYPE[player_resource_type].StartsWith("TokenGacha"));
		}

		return true;
	}

	static bool unit_test_get_player_resource_type() {
		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_player_resource_type(EnumCache.PLAYER_RESOURCE_TYPE[player_resource_type]) == player_resource_type);
		}

		return true;
	}

	static bool unit_test_add_amount() {
		var list = new List<PlayerResourceDelta>() {
			new PlayerResourceDelta(PlayerResourceType.CrateKey, 1),
			new PlayerResourceDelta(PlayerResourceType.CurrencyPrestigeA, 1)
		};
		
		add_amount(list, PlayerResourceSource.UnitTest);
		Unit.test(get_amount(PlayerResourceType.CrateKey) == 1d);
		Unit.test(get_amount(PlayerResourceType.CurrencyPrestigeA) == 1d);
		remove_all(PlayerResourceType.CrateKey, PlayerResourceSource.UnitTest);
		remove_all(PlayerResourceType.CurrencyPrestigeA, PlayerResourceSource.UnitTest);

		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			// We can't add amounts here anymore because they have conditions preventing it
			if (is_currency_festival(player_resource_type)) continue;

			remove_all(player_resource_type, PlayerResourceSource.UnitTest);
			add_amount(new PlayerResourceDelta(player_resource_type, 1), PlayerResourceSource.UnitTest);
			Unit.test(get_amount(player_resource_type) == 1d);
			add_amount(player_resource_type, 0, PlayerResourceSource.UnitTest);
			Unit.test(get_amount(player_resource_type) == 1d);
			add_amount(player_resource_type, 2, PlayerResourceSource.UnitTest);
			Unit.test(get_amount(player_resource_type) == (is_income_multiplier(player_resource_type) ? 2d : 3d));
			add_amount(player_resource_type, 10, PlayerResourceSource.UnitTest);
			Unit.test(get_amount(player_resource_type) == (is_income_multiplier(player_resource_type) ? 12d : 13d));
		}

		return true;
	}

	static bool unit_test_remove_all() {
		add_amount(PlayerResourceType.CurrencyPrestigeA, 10, PlayerResourceSource.UnitTest);
		remove_all(PlayerResourceType.CurrencyPrestigeA, PlayerResourceSource.UnitTest);
		Unit.test(get_amount(PlayerResourceType.CurrencyPrestigeA) == 0d);

		return true;
	}

	static bool unit_test_fetch_currency_premium_history() { // this also tests save_currency_premium_history
		var array = fetch_currency_premium_history();
		Unit.test(array.is_null_or_empty() == false);
		Unit.test(array == s_currency_premium_history);

		return true;
	}

	static bool unit_test_get_amount() {
		Unit.test(get_amount(PlayerResourceType.Invalid) == 0d);
		Unit.test(get_amount(PlayerResourceType.CurrencyPremium) > 0d);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_amount(player_resource_type) >= 0d);
		}

		return true;
	}

	static bool unit_test_get_amount_start() {
		Unit.test(get_amount_start(PlayerResourceType.Invalid) == 0d);
		Unit.test(get_amount_start(PlayerResourceType.CurrencyPremium) > 0d);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_amount_start(player_resource_type) >= 0d);
		}

		return true;
	}

	static bool unit_test_get_amount_daily_lucky_event() {
		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_amount_daily_lucky_event(player_resource_type) == 0d);
		}

		add_amount(PlayerResourceType.CurrencyPremium, 1, PlayerResourceSource.LuckyEvent);
		Unit.test(get_amount_daily_lucky_event(PlayerResourceType.CurrencyPremium) == 1d);

		return true;
	}

	static bool unit_test_get_amount_daily_tap() {
		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_amount_daily_tap(player_resource_type) == 0d);
		}

		add_amount(PlayerResourceType.CurrencyPremium, 1, PlayerResourceSource.Tap);
		Unit.test(get_amount_daily_tap(PlayerResourceType.CurrencyPremium) == 1d);

		return true;
	}

	static bool unit_test_get_limit_daily_lucky_event() {
		Unit.test(get_limit_daily_lucky_event(PlayerResourceType.Invalid) == 0d);
		Unit.test(get_limit_daily_lucky_event(PlayerResourceType.CurrencyPremium) != 0d);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_limit_daily_lucky_event(player_resource_type) >= 0d);
		}

		return true;
	}

	static bool unit_test_get_limit_daily_tap() {
		Unit.test(get_limit_daily_tap(PlayerResourceType.Invalid) == 0d);
		Unit.test(get_limit_daily_tap(PlayerResourceType.CurrencyPremium) != 0d);

		for (int i = 0; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_limit_daily_tap(player_resource_type) >= 0d);
		}

		return true;
	}

	static bool unit_test_get_amount_max() {
		Unit.test(get_amount_max(PlayerResourceType.Invalid) == 0d);
		Unit.test(get_amount_max(PlayerResourceType.CurrencyPremium) != 1e308);
		Unit.test(get_amount_max(PlayerResourceType.CurrencySoftA) == 1e308);

		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_amount_max(player_resource_type) > 0d);
		}

		return true;
	}

	static bool unit_test_get_amount_since_prestige() {
		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(get_amount_since_prestige(player_resource_type) == 0d);
		}

		add_amount(PlayerResourceType.CurrencyPremium, 1, PlayerResourceSource.UnitTest);
		Unit.test(get_amount_since_prestige(PlayerResourceType.CurrencyPremium) == 1d);

		return true;
	}

	static bool unit_test_has_amount() {
		Unit.test(has_amount((PlayerResourceDelta) null) == false);
		Unit.test(has_amount(PlayerResourceType.Invalid, 1) == false);

		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			if (is_income_multiplier(player_resource_type)) {
				Unit.test(has_amount(new PlayerResourceDelta(player_resource_type, 1)));
			} else {
				Unit.test(has_amount(new PlayerResourceDelta(player_resource_type, get_amount_start(player_resource_type))));
			}

			// Only the festival coins are affected by conditions preventing us to add a resource, so we exclude it from the following addition tests
			if (is_currency_festival(player_resource_type)) continue;
			add_amount(player_resource_type, 1d, PlayerResourceSource.UnitTest);
			Unit.test(has_amount(new PlayerResourceDelta(player_resource_type, 1)));
		}

		Unit.test(has_amount(PlayerResourceType.Invalid, 1) == false);

		return true;
	}

	static bool unit_test_is_amount_maxed() {
		Unit.test(is_amount_maxed(PlayerResourceType.Invalid) == false);

		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_amount_maxed(player_resource_type) == false);

			// Only the festival coins are affected by conditions preventing us to add a resource, so we exclude it from the following addition tests
			if (is_currency_festival(player_resource_type)) continue;
			add_amount(player_resource_type, 1d, PlayerResourceSource.UnitTest);
			Unit.test(is_amount_maxed(player_resource_type) == false);

			add_amount(player_resource_type, 1e308, PlayerResourceSource.UnitTest);
			Unit.test(is_amount_maxed(player_resource_type));
		}

		Unit.test(is_amount_maxed(PlayerResourceType.Invalid) == false);

		return true;
	}

	static bool unit_test_is_any_amount_maxed() {
		Unit.test(is_any_amount_maxed() == false);
		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			//Guard against festival coins
			if (is_currency_festival(player_resource_type)) continue;
			add_amount(player_resource_type, 1e308, PlayerResourceSource.UnitTest);
			Unit.test(is_any_amount_maxed());
			remove_all(player_resource_type, PlayerResourceSource.UnitTest);
		}
		return true;
	}

	static bool unit_test_is_at_daily_limit_lucky_event() {
		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_at_daily_limit_lucky_event(player_resource_type) == false);

			// Only the festival coins are affected by conditions preventing us to add a resource, so we exclude it from the following addition tests
			if (is_currency_festival(player_resource_type)) continue;
			add_amount(player_resource_type, 1000d, PlayerResourceSource.LuckyEvent);
			Unit.test(is_at_daily_limit_lucky_event(player_resource_type) == (s_resource_map[player_resource_type].LimitDailyLuckyEvent > 0d));
		}

		return true;
	}

	static bool unit_test_is_at_daily_limit_tap() {
		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_at_daily_limit_tap(player_resource_type) == false);

			// Only the festival coins are affected by conditions preventing us to add a resource, so we exclude it from the following addition tests
			if (is_currency_festival(player_resource_type)) continue;
			add_amount(player_resource_type, 1000d, PlayerResourceSource.Tap);
			Unit.test(is_at_daily_limit_tap(player_resource_type) == (s_resource_map[player_resource_type].LimitDailyTap > 0d));
		}

		return true;
	}

	static bool unit_test_is_valid() {
		Unit.test(is_valid(PlayerResourceType.Invalid) == false);

		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_valid(player_resource_type));
		}

		return true;
	}

	static bool unit_test_patch_amount() {
		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			patch_amount(player_resource_type, 100d, send_event: true);
			Unit.test(GameHelperTycoon.approximately(get_amount(player_resource_type), 100d, 0.01));
		}

		return true;
	}

	static bool unit_test_refresh() {
		refresh();

		return true;
	}
	
	static bool unit_test_remove_amount() {
		Unit.test(remove_amount((PlayerResourceDelta) null, PlayerResourceSource.UnitTest) == false);

		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			var amount = get_amount(player_resource_type);
			if (amount > 0d) {
				Unit.test(remove_amount(player_resource_type, amount, PlayerResourceSource.UnitTest));
			}

			if (is_currency_festival(player_resource_type)) continue;

			add_amount(player_resource_type, 3, PlayerResourceSource.UnitTest);
			remove_amount(player_resource_type, 2, PlayerResourceSource.UnitTest);
			Unit.test(GameHelperTycoon.approximately(get_amount(player_resource_type), 1d, 0.01));
			remove_amount(player_resource_type, 1, PlayerResourceSource.UnitTest);
			Unit.test(get_amount(player_resource_type) == 0d);

			add_amount(player_resource_type, 10, PlayerResourceSource.UnitTest);
			remove_amount(player_resource_type, 1, PlayerResourceSource.UnitTest);
			Unit.test(GameHelperTycoon.approximately(get_amount(player_resource_type), 9d, 0.01));
			Unit.test(remove_amount(new PlayerResourceDelta(player_resource_type, 1), PlayerResourceSource.UnitTest));
			Unit.test(GameHelperTycoon.approximately(get_amount(player_resource_type), 8d, 0.01));
		}
		
		return true;
	}

	static bool unit_test_set_amount() {
		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];

			// Only the festival coins are affected by conditions preventing us to add a resource, so we exclude it from the following addition tests
			if (is_currency_festival(player_resource_type)) continue;

			set_amount(player_resource_type, 100, PlayerResourceSource.UnitTest);
			Unit.test(GameHelperTycoon.approximately(get_amount(player_resource_type), 100d, 0.01));
		}

		return true;
	}

	static bool unit_test_on_stop_all_coroutines() {
		Unit.test(s_coroutine_reset_daily_currency == null);

		return true;
	}

	static bool unit_test_is_amount_valid() {
		for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			var player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
			Unit.test(is_amount_valid(player_resource_type));

			if (is_currency_soft(player_resource_type)) continue;

			var resource = s_resource_map[player_resource_type];
			resource.patch_amount(1000000);
			Unit.test(is_amount_valid(player_resource_type) == false);
			Unit.test(resource.Amount == resource.AmountStart);
			set_amount(player_resource_type, 100, PlayerResourceSource.UnitTest);
			Unit.test(is_amount_valid(player_resource_type));
		}
		return true;
	}

	static bool unit_test_save_currency_premium_history() {
		save_currency_premium_history();
		Unit.test(SaveSystem.has_key(SAVE_KEY_CURRENCY_PREMIUM_HISTORY, SaveKeyType.Other));
		return true;
	}

	static bool unit_test_load_currency_premium_history() {
		load_currency_premium_history();
		Unit.test(s_currency_premium_history.is_null_or_empty() == false);
		return true;
	}

	static bool unit_test_reset_daily_currency_coroutine() {
		// Already tested in unit_test_setup above
		return true;
	}

	static bool unit_test_on_currency_premium_changed_listener() {
		load_currency_premium_history();
		var player_resource = s_resource_map[PlayerResourceType.CurrencyPremium];
		on_currency_premium_changed_listener(player_resource, 1, PlayerResourceSource.UnitTest);
		Unit.test(s_currency_premium_history_index == 1);
		Unit.test(string.IsNullOrEmpty(s_currency_premium_history[0]) == false);
		Unit.test(s_currency_premium_history[0].Contains("+1"));
		Unit.test(s_currency_premium_history[0].Contains(EnumCache.PLAYER_RESOURCE_SOURCE[PlayerResourceSource.UnitTest]));
		on_currency_premium_changed_listener(player_resource, -1, PlayerResourceSource.UnitTest);
		Unit.test(s_currency_premium_history[1].Contains("-1"));
		return true;
	}

	static bool unit_test_on_game_pause_listener() {
		on_game_pause_listener();
		Unit.test(SaveSystem.has_key(SAVE_KEY_CURRENCY_PREMIUM_HISTORY, SaveKeyType.Other));
		return true;
	}

	static bool unit_test_on_game_unpause_listener() {
		on_game_unpause_listener();
		Unit.test(s_coroutine_reset_daily_currency != null);
		return true;
	}
	
	static void unit_test_add_listener() {
		UnitTestManager.on_unit_test_start_event -= unit_test_on_start_listener;
		UnitTestManager.on_unit_test_start_event += unit_test_on_start_listener;
	}

	static void unit_test_on_start_listener() {
		stop_all_coroutines();
	}
#endif
}
