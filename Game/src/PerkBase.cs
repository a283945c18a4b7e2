using System;
using UnityEngine;

/// <summary>
/// Base of the perks: a bonus of one PerkType with a value.
/// </summary>
[Serializable]
public abstract class PerkBase : DefinitionBase
{
	[SerializeField] protected PerkType m_perk_type = PerkType.Invalid;
	[SerializeField] protected double m_value;

	public PerkType PerkType { get { return m_perk_type; } }
	public double Value { get { return m_value; } }

	/// <summary>
	/// Additive perks add their values (a bonus on top of a base); the others multiply them.
	/// </summary>
	public static bool is_additive(PerkType perk_type)
	{
		switch (perk_type)
		{
			case PerkType.PrestigePotency:
			case PerkType.CurrencyPrestigePotency:
			case PerkType.AdvisorPassiveBonus:
			case PerkType.TapCritFrequency:
			case PerkType.TapPremiumFrequency:
			case PerkType.TapCrateKeyFrequency:
			case PerkType.TapGoldEmpireFrequency:
			case PerkType.TapFestivalFrequency:
			case PerkType.LuckyEventDuration:
				return true;
		}
		return false;
	}

	/// <summary>
	/// The perk that boosts a reward of this resource from this source, or Invalid when none does.
	/// </summary>
	public static PerkType get_perk_type(RewardSouce source, PlayerResourceType player_resource_type)
	{
		bool is_currency_soft = PlayerResourceManager.is_currency_soft(player_resource_type);
		bool is_currency_gold_empire = player_resource_type == PlayerResourceType.CurrencyGoldEmpire;
		bool is_crate_key = player_resource_type == PlayerResourceType.CrateKey;

		switch (source)
		{
			case RewardSouce.Quest:
				if (is_currency_gold_empire) return PerkType.QuestCrateCurrencyGoldEmpire;
				if (is_currency_soft) return PerkType.QuestCrateCurrencySoft;
				break;
			case RewardSouce.Facebook:
				if (is_crate_key) return PerkType.FacebookCrateKey;
				if (is_currency_gold_empire) return PerkType.FacebookCurrencyGoldEmpire;
				if (is_currency_soft) return PerkType.SocialCrateCurrencySoft;
				break;
			case RewardSouce.Tournament:
				if (is_crate_key) return PerkType.TournamentCrateKey;
				if (is_currency_gold_empire) return PerkType.TournamentCurrencyGoldEmpire;
				break;
			case RewardSouce.CrateKey:
				if (is_currency_gold_empire) return PerkType.RewardCrateCurrencyGoldEmpire;
				if (PlayerResourceManager.is_currency_festival(player_resource_type)) return PerkType.RewardCrateCurrencyFestival;
				break;
		}
		return PerkType.Invalid;
	}
}
