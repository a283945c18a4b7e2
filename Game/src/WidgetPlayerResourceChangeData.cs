using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Widget player resource change data.
/// </summary>
public class WidgetPlayerResourceChangeData : MonoBehaviour 
{ 
	// Private fields ---------------------------------------------------------

	/// <summary>
	/// The label.
	/// </summary>
	[SerializeField] private UILabel m_label_amount;

	/// <summary>
	/// The label vip.
	/// </summary>
	[SerializeField] private UILabel m_label_vip;

	/// <summary>
	/// The display crate key.
	/// </summary>
	[SerializeField] private GameObject m_display_crate_key;

	/// <summary>
	/// The display currency soft a.
	/// </summary>
	[SerializeField] private GameObject m_display_currency_soft_a;

	/// <summary>
	/// The display currency soft b.
	/// </summary>
	[SerializeField] private GameObject m_display_currency_soft_b;

	/// <summary>
	/// The display currency premium.
	/// </summary>
	[SerializeField] private GameObject m_display_currency_premium;

	/// <summary>
	/// The display currency prestige a.
	/// </summary>
	[SerializeField] private GameObject m_display_currency_prestige_a;

	/// <summary>
	/// The display currency prestige b.
	/// </summary>
	[SerializeField] private GameObject m_display_currency_prestige_b;

	/// <summary>
	/// The display income multiplier a.
	/// </summary>
	[SerializeField] private GameObject m_display_income_multiplier_a;

	/// <summary>
	/// The display income multiplier b.
	/// </summary>
	[SerializeField] private GameObject m_display_income_multiplier_b;

	/// <summary>
	/// The display gacha soft one five.
	/// </summary>
	[SerializeField] private GameObject m_display_gacha_soft_one_five;

	/// <summary>
	/// The display gacha premium one five.
	/// </summary>
	[SerializeField] private GameObject m_display_gacha_premium_one_five;

	/// <summary>
	/// The display gacha premium three five.
	/// </summary>
	[SerializeField] private GameObject m_display_gacha_premium_three_five;

	/// <summary>
	/// The display prestige without reset.
	/// </summary>
	[SerializeField] private GameObject m_display_prestige_without_reset;

	/// <summary>
	/// The display profit boost refill.
	/// </summary>
	[SerializeField] private GameObject m_display_profit_boost_refill;

	/// <summary>
	/// The display profit quest completion.
	/// </summary>
	[SerializeField] private GameObject m_display_profit_quest_completion;

	/// <summary>
	/// The displays.
	/// </summary>
	private Dictionary<PlayerResourceType, GameObject> m_displays;

	// Public methods ---------------------------------------------------------

	/// <summary>
	/// Populate with the specified reward
	/// </summary>
	/// <param name="reward">Reward.</param>
	public void populate(Reward reward)
	{
		// A null reward hides the whole widget rather than leaving stale content from an earlier
		// populate.
		if (reward == null)
		{
			NGUITools.SetActive(gameObject, false);

			return;
		}

		// This overload never passes has_vip, so rewards always show the plain amount label.
		populate(reward.PlayerResourceChangeData);
	}

	/// <summary>
	/// Populate with the specified data.
	/// </summary>
	/// <param name="data">Data.</param>
	public void populate(PlayerResourceChangeData data, bool has_vip = false)
	{
		// Null data hides the widget; the dictionary is not built on this path.
		if (data == null)
		{
			NGUITools.SetActive(gameObject, false);

			return;
		}

		// Built lazily on first use so the serialized fields are already assigned; later calls
		// reuse it.
		build_dictionary();

		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(m_label_vip, has_vip);
		// The amount label shows only when the VIP label is absent or was just hidden, so exactly
		// one of them is visible.
		NGUITools.SetActive(m_label_amount, m_label_vip == null ? true : !m_label_vip.gameObject.activeSelf);
		
		// Every mapped display is toggled, so only the icon for the current type stays active; a
		// type with no entry leaves all icons hidden.
		foreach (KeyValuePair<PlayerResourceType, GameObject> pair in m_displays)
		{
			NGUITools.SetActive(pair.Value, pair.Key == data.PlayerResourceType);
		}

		if (m_label_amount != null)
		{
			// Both labels get the same text, so switching has_vip changes only which label shows,
			// not the value.
			m_label_amount.text = StringDefinitions.double_to_string(data.Amount, 2, true);
		}

		if (m_label_vip != null)
		{
			m_label_vip.text = StringDefinitions.double_to_string(data.Amount, 2, true);
		}
	}

	// Private methods --------------------------------------------------------

	/// <summary>
	/// Build the dictionary.
	/// </summary>
	private void build_dictionary()
	{
		// Returns early so the mapping is created once per instance.
		if (m_displays != null)
		{
			return;
		}
	                   	
		// Init member variables.
		m_displays = new Dictionary<PlayerResourceType, GameObject>()
		{
			{ PlayerResourceType.CurrencySoftA, m_display_currency_soft_a },
			{ PlayerResourceType.CurrencySoftB, m_display_currency_soft_b },
			{ PlayerResourceType.CurrencyPremium, m_display_currency_premium },
			{ PlayerResourceType.CurrencyPrestigeA, m_display_currency_prestige_a },
			{ PlayerResourceType.CurrencyPrestigeB, m_display_currency_prestige_b },
			{ PlayerResourceType.IncomeMultiplierA, m_display_income_multiplier_a },
			{ PlayerResourceType.IncomeMultiplierB, m_display_income_multiplier_b },
			{ PlayerResourceType.TokenGachaBronze, m_display_gacha_soft_one_five },
			{ PlayerResourceType.TokenGachaSilver, m_display_gacha_premium_one_five },
			{ PlayerResourceType.TokenGachaGold, m_display_gacha_premium_three_five },
			{ PlayerResourceType.TokenPrestige, m_display_prestige_without_reset },
			{ PlayerResourceType.TokenProfitBoost, m_display_profit_boost_refill },
			{ PlayerResourceType.TokenQuest, m_display_profit_quest_completion },
			{ PlayerResourceType.CrateKey, m_display_crate_key }
		};
	}
}
