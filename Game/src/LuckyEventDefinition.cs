/*
 * Holds one serialized lucky event entry, set in the inspector or by the constructor, plus two
 * static tables that name each LuckyEventType in its small and its big size. The fields are
 * private and exposed only through getters, so no code here changes a definition after it is built
 * or deserialized. LuckyEvent wraps a definition and derives its doubled amount, doubled duration
 * and instant flag from these values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One kind of lucky event: what it gives, how big it is, its amount and, for a timed event, its
/// duration in seconds. An event without a duration pays out at once.
/// </summary>
[Serializable]
public class LuckyEventDefinition
{
	/// <summary>
	/// Every LuckyEventType member, Invalid included, has a key here and in the big table. Indexing
	/// either table with any member of that enum therefore finds an entry.
	/// </summary>
	public static readonly Dictionary<LuckyEventType, string> LUCKY_EVENT_NAMES_SMALL = new Dictionary<LuckyEventType, string>()
	{
		{ LuckyEventType.Invalid, "Invalid" },
		{ LuckyEventType.CurrencySoft, "CurrencySoftSmall" },
		{ LuckyEventType.CurrencyPremium, "CurrencyPremiumSmall" },
		{ LuckyEventType.MaturationIncome, "MaturationIncomeSmall" },
		{ LuckyEventType.TapIncome, "TapIncomeSmall" },
		{ LuckyEventType.TapCrit, "TapCritSmall" },
		{ LuckyEventType.TokenPrestige, "TokenPrestigeSmall" },
		{ LuckyEventType.TokenGachaBronze, "TokenGachaBronzeSmall" },
		{ LuckyEventType.TokenGachaSilver, "TokenGachaSilverSmall" },
		{ LuckyEventType.TokenGachaGold, "TokenGachaGoldSmall" },
		{ LuckyEventType.TokenProfitBoost, "TokenProfitBoostSmall" },
		{ LuckyEventType.TokenProductCurrencySoft, "TokenProductCurrencySoftSmall" },
	};

	public static readonly Dictionary<LuckyEventType, string> LUCKY_EVENT_NAMES_BIG = new Dictionary<LuckyEventType, string>()
	{
		{ LuckyEventType.Invalid, "Invalid" },
		{ LuckyEventType.CurrencySoft, "CurrencySoftBig" },
		{ LuckyEventType.CurrencyPremium, "CurrencyPremiumBig" },
		{ LuckyEventType.MaturationIncome, "MaturationIncomeBig" },
		{ LuckyEventType.TapIncome, "TapIncomeBig" },
		{ LuckyEventType.TapCrit, "TapCritBig" },
		{ LuckyEventType.TokenPrestige, "TokenPrestigeBig" },
		{ LuckyEventType.TokenGachaBronze, "TokenGachaBronzeBig" },
		{ LuckyEventType.TokenGachaSilver, "TokenGachaSilverBig" },
		{ LuckyEventType.TokenGachaGold, "TokenGachaGoldBig" },
		{ LuckyEventType.TokenProfitBoost, "TokenProfitBoostBig" },
		{ LuckyEventType.TokenProductCurrencySoft, "TokenProductCurrencySoftBig" },
	};

	/// <summary>
	/// An entry that was never filled in keeps Invalid as its type and Small as its size.
	/// </summary>
	[SerializeField] LuckyEventType m_lucky_event_type = LuckyEventType.Invalid;
	[SerializeField] LuckyEventSize m_lucky_event_size = LuckyEventSize.Small;
	/// <summary>
	/// For a lump sum this is the amount paid; for soft currency it counts seconds of income. For a
	/// timed event LuckyEventTimedEffect uses it as the multiplier.
	/// </summary>
	[SerializeField] double m_amount;
	/// <summary>
	/// Zero or less makes the event instant, through LuckyEvent.IsInstant. A positive value is how
	/// many seconds the effect lasts before doubling.
	/// </summary>
	[SerializeField] double m_duration;

	public LuckyEventType LuckyEventType { get { return m_lucky_event_type; } }
	public LuckyEventSize LuckyEventSize { get { return m_lucky_event_size; } }
	public double Amount { get { return m_amount; } }
	public double Duration { get { return m_duration; } }

	/// <summary>
	/// The values are stored as given. Nothing checks that the type is valid, that the size matches
	/// it or what sign the duration has.
	/// </summary>
	public LuckyEventDefinition(LuckyEventType lucky_event_type, LuckyEventSize lucky_event_size, double amount, double duration) {
		m_lucky_event_type = lucky_event_type;
		m_lucky_event_size = lucky_event_size;
		m_amount = amount;
		m_duration = duration;
	}
}
