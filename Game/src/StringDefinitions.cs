/*
 * Holds localized display strings keyed by enum value and turns numbers, timers and resource
 * amounts into display text. setup fills each table by converting an EnumCache label from camel
 * case to upper snake case, wrapping it in a prefix and postfix, and looking the key up, so it
 * must run once Localization can answer and again to refresh after a language change. Numbers
 * below a million print in full with invariant grouping; larger ones are shortened either to a
 * mantissa and exponent or to a thousands suffix, depending on the format set through
 * set_number_format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class StringDefinitions
{
	#region Enums

	/// <summary>
	/// PREFIX makes build_string write a '+' before non-negative amounts; negatives keep their own
	/// minus sign.
	/// </summary>
	[Flags]
	public enum FLAGS
	{
		NONE = 0,
		PREFIX = 1,
	}

	#endregion

	#region Constants

	public const double SECONDS_PER_HOUR = 3600.0;

	private const string KEY_LOADING = "LABEL_LOADING";
	private const string VERSION_FORMAT = "v{0} ({1})";

	/// <summary>
	/// One suffix per power of one thousand: index 0 adds nothing and index 4 is T; larger groups
	/// use the two-letter scheme in get_suffix.
	/// </summary>
	private static readonly string[] SUFFIXES = new string[] { string.Empty, "K", "M", "B", "T" };

	#endregion

	#region Variables and Properties

	/// <summary>
	/// Chooses scientific or suffix shortening in double_to_string; changed only through
	/// set_number_format.
	/// </summary>
	private static NumberFormat s_number_format = NumberFormat.Default;

	public static readonly Dictionary<PlayerResourceType, string> AGREEMENTS_PLAYER_RESOURCE = new Dictionary<PlayerResourceType, string>();
	public static readonly Dictionary<LineageType, string> DESCRIPTIONS_ADVISOR_GACHA = new Dictionary<LineageType, string>();
	public static readonly Dictionary<PlayerResourceType, string> DESCRIPTIONS_PLAYER_RESOURCE = new Dictionary<PlayerResourceType, string>();
	public static readonly Dictionary<FestivalType, string> DISPLAY_NAMES_FESTIVAL = new Dictionary<FestivalType, string>();
	public static readonly Dictionary<FranchiseType, string> DISPLAY_NAMES_FRANCHISE = new Dictionary<FranchiseType, string>();
	public static readonly Dictionary<FranchiseCategory, string> DISPLAY_NAMES_FRANCHISE_CATEGORY = new Dictionary<FranchiseCategory, string>();
	public static readonly Dictionary<KingdomType, string> DISPLAY_NAMES_KINGDOM = new Dictionary<KingdomType, string>();
	public static readonly Dictionary<LineageType, string> DISPLAY_NAMES_LINEAGE = new Dictionary<LineageType, string>();
	public static readonly Dictionary<LuckyEventType, string> DISPLAY_NAMES_LUCKY_EVENT = new Dictionary<LuckyEventType, string>();
	public static readonly Dictionary<PaletteType, string> DISPLAY_NAMES_PALETTE = new Dictionary<PaletteType, string>();
	public static readonly Dictionary<PlayerResourceType, string> DISPLAY_NAMES_PLAYER_RESOURCE = new Dictionary<PlayerResourceType, string>();
	public static readonly Dictionary<PlayerResourceType, string> DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL = new Dictionary<PlayerResourceType, string>();
	public static readonly Dictionary<TierType, string> DISPLAY_NAMES_PROFIT_BOOST_BONUS = new Dictionary<TierType, string>();
	public static readonly Dictionary<TierType, string> DISPLAY_NAMES_TIER_TYPE = new Dictionary<TierType, string>();
	public static readonly Dictionary<LineageType, string> PHRASE_ADVISORS_TYPE = new Dictionary<LineageType, string>();
	public static readonly Dictionary<LineageType, string> PHRASE_INCOME_MULTIPLIER = new Dictionary<LineageType, string>();
	public static readonly Dictionary<LineageType, string> PHRASE_MIDAS_TAP_MULTIPLIER = new Dictionary<LineageType, string>();
	public static readonly Dictionary<PlayerResourceType, string> REQUESTS_PLAYER_RESOURCE = new Dictionary<PlayerResourceType, string>();
	public static readonly Dictionary<LineageType, string> TITLE_ADVISOR_GACHA = new Dictionary<LineageType, string>();
	public static readonly Dictionary<TierType, string> TITLE_PROFIT_BOOST_BONUS = new Dictionary<TierType, string>();

	/// <summary>
	/// Holds localization keys, not text: filled once at type initialization and never passed
	/// through Localization.Get here.
	/// </summary>
	public static readonly Dictionary<LineageType, string> KEYS_DESCRIPTION_LOCKED_FRANCHISE = build_keys("DESCRIPTION_LOCKED_FRANCHISE_", EnumCache.LINEAGE_TYPE);
	public static readonly Dictionary<ProductIAPCurrencyPremium.Variant, string> KEYS_DISPLAY_NAME_PRODUCT_CURRENCY_PREMIUM = new Dictionary<ProductIAPCurrencyPremium.Variant, string>();

	#endregion

	#region Setup

	/// <summary>
	/// Each call clears and refills the tables in place, so references to these readonly
	/// dictionaries held elsewhere see the new text.
	/// </summary>
	public static void setup()
	{
		localize(AGREEMENTS_PLAYER_RESOURCE, "AGREEMENT_", string.Empty, EnumCache.PLAYER_RESOURCE_TYPE);
		localize(DESCRIPTIONS_ADVISOR_GACHA, "DESCRIPTION_ADVISOR_GACHA_", string.Empty, EnumCache.LINEAGE_TYPE);
		localize(DESCRIPTIONS_PLAYER_RESOURCE, "DESCRIPTION_", string.Empty, EnumCache.PLAYER_RESOURCE_TYPE);
		localize(DISPLAY_NAMES_FESTIVAL, "DISPLAY_NAME_", string.Empty, EnumCache.FESTIVAL_TYPE);
		localize(DISPLAY_NAMES_FRANCHISE, "DISPLAY_NAME_", string.Empty, EnumCache.FRANCHISE_TYPE);
		localize(DISPLAY_NAMES_FRANCHISE_CATEGORY, "DISPLAY_NAME_", string.Empty, EnumCache.FRANCHISE_CATEGORY);
		localize(DISPLAY_NAMES_KINGDOM, "DISPLAY_NAME_", string.Empty, EnumCache.KINGDOM_TYPE);
		localize(DISPLAY_NAMES_LINEAGE, "DISPLAY_NAME_", string.Empty, EnumCache.LINEAGE_TYPE);
		localize(DISPLAY_NAMES_LUCKY_EVENT, "DISPLAY_NAME_LUCKY_EVENT_", string.Empty, EnumCache.LUCKY_EVENT_TYPE);
		localize(DISPLAY_NAMES_PALETTE, "DISPLAY_NAME_PALETTE_", string.Empty, EnumCache.PALETTE_TYPE);
		localize(DISPLAY_NAMES_PLAYER_RESOURCE, "DISPLAY_NAME_", string.Empty, EnumCache.PLAYER_RESOURCE_TYPE);
		// Uses the singular table's keys plus a _PLURAL postfix; build_plurality chooses between
		// the two tables.
		localize(DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL, "DISPLAY_NAME_", "_PLURAL", EnumCache.PLAYER_RESOURCE_TYPE);
		localize(DISPLAY_NAMES_PROFIT_BOOST_BONUS, "DISPLAY_NAME_PROFIT_BOOST_BONUS_", string.Empty, EnumCache.TIER_TYPE);
		localize(DISPLAY_NAMES_TIER_TYPE, "DISPLAY_NAME_TIER_", string.Empty, EnumCache.TIER_TYPE);
		localize(PHRASE_ADVISORS_TYPE, "PHRASE_ADVISORS_", string.Empty, EnumCache.LINEAGE_TYPE);
		localize(PHRASE_INCOME_MULTIPLIER, "PHRASE_INCOME_MULTIPLIER_", string.Empty, EnumCache.LINEAGE_TYPE);
		localize(PHRASE_MIDAS_TAP_MULTIPLIER, "PHRASE_MIDAS_TAP_MULTIPLIER_", string.Empty, EnumCache.LINEAGE_TYPE);
		localize(REQUESTS_PLAYER_RESOURCE, "REQUEST_", string.Empty, EnumCache.PLAYER_RESOURCE_TYPE);
		localize(TITLE_ADVISOR_GACHA, "TITLE_ADVISOR_GACHA_", string.Empty, EnumCache.LINEAGE_TYPE);
		localize(TITLE_PROFIT_BOOST_BONUS, "TITLE_PROFIT_BOOST_BONUS_", string.Empty, EnumCache.TIER_TYPE);
	}

	public static void set_number_format(NumberFormat number_format)
	{
		s_number_format = number_format;
	}

	#endregion

	#region Strings

	/// <summary>
	/// Scales by 100 and trims trailing zeros: 0.125 gives "12.5%" and 0.1 gives "10%". A million
	/// percent or more takes the shortened forms of double_to_string.
	/// </summary>
	public static string build_percent(double value, int digits = 1)
	{
		return double_to_string(value * 100.0, digits, true) + "%";
	}

	public static string build_plurality(PlayerResourceType player_resource_type, double amount)
	{
		// Singular only when the amount is exactly 1.0; 0, 2 and 1.5 all use the plural. A type
		// missing from the table gives an empty name.
		Dictionary<PlayerResourceType, string> names = (amount == 1.0) ? DISPLAY_NAMES_PLAYER_RESOURCE : DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL;
		string name = null;
		return names.TryGetValue(player_resource_type, out name) ? name : string.Empty;
	}

	public static string build_progress(int current, int total)
	{
		return string.Format("{0}/{1}", current, total);
	}

	public static string build_string(PlayerResourceType player_resource_type, double amount, int digits_min = 0, int digits_max = 2, bool trim_zeros = false)
	{
		string name = build_plurality(player_resource_type, amount);
		// Prints the full number without shortening, so 2500000 becomes "2,500,000". trim_zeros
		// only matters when digits_min exceeds digits_max: true lowers the minimum to digits_max
		// and false raises the maximum to digits_min, so min 3 and max 2 give two decimals or
		// three.
		string value = format(amount, digits_min, trim_zeros ? digits_max : Math.Max(digits_min, digits_max));
		return string.IsNullOrEmpty(name) ? value : value + " " + name;
	}

	public static string build_string(PlayerResourceDelta player_resource_delta, int digits_min = 0, int digits_max = 2, bool trim_zeros = false)
	{
		if (player_resource_delta == null)
		{
			return string.Empty;
		}

		return build_string(player_resource_delta.PlayerResourceType, player_resource_delta.Amount, digits_min, digits_max, trim_zeros);
	}

	public static string build_string(PlayerResourceDelta player_resource_delta, int digits, FLAGS flags)
	{
		if (player_resource_delta == null)
		{
			return string.Empty;
		}

		// Unlike the overload above, this drops the resource name and goes through
		// double_to_string with trimming, so large amounts are shortened.
		return build_string(player_resource_delta.Amount, digits, null, flags);
	}

	public static string build_string(double amount, int digits, string suffix = null, FLAGS flags = FLAGS.NONE)
	{
		StringBuilder builder = new StringBuilder();
		// Zero counts as non-negative, so it prints as "+0".
		if ((flags & FLAGS.PREFIX) != 0 && amount >= 0.0)
		{
			builder.Append('+');
		}

		builder.Append(double_to_string(amount, digits, true));
		if (!string.IsNullOrEmpty(suffix))
		{
			builder.Append(' ');
			builder.Append(suffix);
		}

		return builder.ToString();
	}

	public static string build_string(TournamentManager.League league)
	{
		return league != null ? league.DisplayName : string.Empty;
	}

	public static string build_timer(double seconds)
	{
		// Fractions are floored and negatives clamped to zero. 90061 seconds gives "1d 01:01:01"
		// and 3725 gives "01:02:05"; hours stay below 24 because whole days move into the prefix.
		TimeSpan time = TimeSpan.FromSeconds(Math.Max(0.0, Math.Floor(seconds)));
		if (time.Days > 0)
		{
			return string.Format("{0}d {1:00}:{2:00}:{3:00}", time.Days, time.Hours, time.Minutes, time.Seconds);
		}

		return string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
	}

	public static string build_version_number()
	{
		return string.Format(VERSION_FORMAT, Application.version, AppInfo.Instance.Revision);
	}

	/// <summary>
	/// trim_zeros sets the minimum fraction digits to 0, so 2.50 prints "2.5". Magnitude picks the
	/// path, but the signed value is what gets divided, so negatives keep their sign.
	/// </summary>
	public static string double_to_string(double value, int digits, bool trim_zeros = false)
	{
		if (double.IsNaN(value) || double.IsInfinity(value))
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		int digits_min = trim_zeros ? 0 : digits;
		double magnitude = Math.Abs(value);
		if (magnitude < 1e6)
		{
			return format(value, digits_min, digits);
		}

		int exponent = magnitude.get_exponent();
		if (s_number_format == NumberFormat.Scientific)
		{
			// Rounding can carry the mantissa to 10, so the exponent is raised by one: with
			// exponent 6 for 9,999,000 and digits 2, 9.999 rounds to 10.00, the value is divided
			// by 10^7 instead and prints "1e7" when trimmed.
			if (Math.Round(magnitude / Math.Pow(10, exponent), digits) >= 10.0)
			{
				++exponent;
			}
			return format(value / Math.Pow(10, exponent), digits_min, digits) + "e" + exponent.ToString(CultureInfo.InvariantCulture);
		}

		// The same carry applies to suffixes: 999,999,999 with exponent 8 gives group 2,
		// 999.999999 rounds to 1000.00 at two digits, so group becomes 3 and the output is "1B"
		// rather than "1,000M".
		int group = exponent / 3;
		if (Math.Round(magnitude / Math.Pow(10, group * 3), digits) >= 1000.0)
		{
			++group;
		}
		return format(value / Math.Pow(10, group * 3), digits_min, digits) + get_suffix(group);
	}

	public static string get_loading_screen_string()
	{
		return Localization.Get(KEY_LOADING);
	}

	#endregion

	#region Internals

	private static string format(double value, int digits_min, int digits_max)
	{
		// A negative digits_max is treated as 0 and digits_min is clamped into 0..digits_max. With
		// min 1 and max 3 the pattern is "#,0.0##", so 1234.5678 prints "1,234.568" and 2.5 prints
		// "2.5", always with invariant comma grouping and a dot decimal.
		digits_max = Math.Max(0, digits_max);
		digits_min = Mathf.Clamp(digits_min, 0, digits_max);
		string pattern = "#,0";
		if (digits_max > 0)
		{
			pattern += "." + new string('0', digits_min) + new string('#', digits_max - digits_min);
		}

		return value.ToString(pattern, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Beyond T, groups map to two letters counted from "aa": group 5 is "aa", 6 is "ab" and 31 is
	/// "ba"; the first letter wraps after 26, so names repeat after 676 groups.
	/// </summary>
	private static string get_suffix(int group)
	{
		if (group < SUFFIXES.Length)
		{
			return SUFFIXES[group];
		}

		int index = group - SUFFIXES.Length;
		return new string(new char[] { (char)('a' + (index / 26) % 26), (char)('a' + index % 26) });
	}

	/// <summary>
	/// Inserts '_' before a capital that follows a lowercase letter or digit and upper-cases
	/// everything: "CurrencySoft" becomes "CURRENCY_SOFT" and "Tier2Gold" becomes "TIER2_GOLD",
	/// while a run of capitals stays joined.
	/// </summary>
	private static string to_key(string label)
	{
		StringBuilder builder = new StringBuilder(label.Length + 8);
		for (int i = 0; i < label.Length; ++i)
		{
			char c = label[i];
			if (i > 0 && char.IsUpper(c) && (char.IsLower(label[i - 1]) || char.IsDigit(label[i - 1])))
			{
				builder.Append('_');
			}

			builder.Append(char.ToUpperInvariant(c));
		}

		return builder.ToString();
	}

	private static Dictionary<T, string> build_keys<T>(string prefix, Dictionary<T, string> labels)
	{
		Dictionary<T, string> keys = new Dictionary<T, string>(labels.Count);
		foreach (KeyValuePair<T, string> pair in labels)
		{
			keys[pair.Key] = prefix + to_key(pair.Value);
		}

		return keys;
	}

	/// <summary>
	/// Each key is prefix + to_key(label) + postfix, so "DISPLAY_NAME_" with label "CurrencySoft"
	/// and "_PLURAL" looks up "DISPLAY_NAME_CURRENCY_SOFT_PLURAL". Enum values absent from the
	/// label cache get no entry.
	/// </summary>
	private static void localize<T>(Dictionary<T, string> table, string prefix, string postfix, Dictionary<T, string> labels)
	{
		table.Clear();
		foreach (KeyValuePair<T, string> pair in labels)
		{
			table[pair.Key] = Localization.Get(prefix + to_key(pair.Value) + postfix);
		}
	}

	#endregion
}
