/*
 * Sells timed income boosts in tiers. setup parses each tier's coefficient and premium-currency
 * cost from ABVariables.GEM_BOOST_TIERS. Each activate_boost charges the next tier's cost,
 * restarts the TimedEffect with that tier's multiplier, saves the tier and raises
 * on_gem_boost_changed_event, while apply_income_bonus routes income through the effect. Expiry is
 * tracked by a wait_to_call coroutine on this object; activation, resume and debug changes first
 * stop all its coroutines, so only one timer is pending. The tier properties index m_tiers, so
 * setup must have filled it before they are read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GemBoostManager : MonoBehaviourSingleton<GemBoostManager>
{
	#region Structs

	/// <summary>
	/// One purchasable level: the multiplier applied to income and its premium-currency price.
	/// </summary>
	private struct Tier
	{
		public Tier(int income_coefficient, int currency_premium_cost)
		{
			IncomeCoefficient = income_coefficient;
			Cost = currency_premium_cost;
		}

		public int IncomeCoefficient { get; private set; }
		public int Cost { get; private set; }
	}

	#endregion

	#region Constants

	private const string SAVE_KEY_INCOME_MULTIPLIER_EFFECT = "GemBoostManager::IncomeMultiplierEffect";
	private const string SAVE_KEY_TIER = "GemBoostManager::IncomeMultiplierTier";

	#endregion

	#region Members

	/// <summary>
	/// Holds the active multiplier and its timer under its own save key; the tier index is saved
	/// separately under SAVE_KEY_TIER.
	/// </summary>
	private TimedEffect m_income_multiplier_effect = new TimedEffect(SAVE_KEY_INCOME_MULTIPLIER_EFFECT);
	private List<Tier> m_tiers = new List<Tier>();

	#endregion

	#region Events

	public static event Action<bool> on_gem_boost_changed_event;

	#endregion

	#region Properties

	/// <summary>
	/// Price of the next purchase; at the top tier this is the top tier's price again.
	/// </summary>
	public double ActivateCost
	{
		get
		{
			int index = m_tiers.is_index_valid(TierNext) ? TierNext : TierCurrent;
			return m_tiers[index].Cost;
		}
	}

	public double IncomeCoefficientCurrent
	{
		get
		{
			// With no boost running, TierCurrent is -1, so the coefficient falls back to tier 0.
			int index = m_tiers.is_index_valid(TierCurrent) ? TierCurrent : 0;
			return m_tiers[index].IncomeCoefficient;
		}
	}

	public double IncomeCoefficientNext
	{
		get
		{
			int index = m_tiers.is_index_valid(TierNext) ? TierNext : TierCurrent;
			return m_tiers[index].IncomeCoefficient;
		}
	}

	public double SecondsRemaining { get { return m_income_multiplier_effect.SecondsRemaining; } }
	public int TierCurrent
	{
		get
		{
			// The saved tier is ignored once the effect has run out, so an expired boost reads as
			// -1; on_boost_expiration writes -1 too, so that a new effect does not revive the old tier.
			return SecondsRemaining <= 0 ? -1 : SaveSystem.get_int(SAVE_KEY_TIER, -1);
		}
		private set { SaveSystem.set_int(SAVE_KEY_TIER, value); }
	}
	/// <summary>
	/// Steps one tier above the current one, capped at the top: with three tiers, no boost gives 0
	/// and tier 2 gives 2 again. With no tiers, TierMax is -1.
	/// </summary>
	public int TierNext { get { return Mathf.Min(TierCurrent + 1, TierMax); } }
	public int TierMax { get { return m_tiers.Count - 1; } }

	#endregion

	#region Public Methods

	public void activate_boost()
	{
		int tier_next = TierNext;
		if (!m_tiers.is_index_valid(tier_next)) { return; }

		// TierCurrent is written only after the charge succeeds, so a failed purchase leaves both
		// tier and effect unchanged.
		bool is_activated =	PlayerResourceManager.remove_amount(PlayerResourceType.CurrencyPremium, m_tiers[TierNext].Cost, PlayerResourceSource.GemBoost);
		if (!is_activated) { return; }

		m_income_multiplier_effect.Multiplier = m_tiers[TierNext].IncomeCoefficient;
		m_income_multiplier_effect.set_time(ABVariables.GEM_BOOST_DURATION.Value);
		TierCurrent = tier_next;

		// Cancels any earlier expiration timer so only this one stays pending.
		StopAllCoroutines();
		GameHelper.wait_to_call(this, on_boost_expiration, (float)SecondsRemaining);

		if (on_gem_boost_changed_event != null) { on_gem_boost_changed_event(true); }
	}

	public double apply_income_bonus(double value, double time)
	{
		return m_income_multiplier_effect.get_bonus(value, time);
	}

	/// <summary>
	/// Out-of-range tiers, negatives included, fall back to the top tier's price.
	/// </summary>
	public double get_activation_cost(int tier)
	{
		return m_tiers[m_tiers.is_index_valid(tier) ? tier : TierMax].Cost;
	}

	/// <summary>
	/// The resume listener and the first expiration timer are set before parsing, so they stay in
	/// place even if parsing stops early.
	/// </summary>
	public void setup()
	{
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
		GameHelper.wait_to_call(this, on_boost_expiration, (float)SecondsRemaining);

		// Each line must be "<coefficient> <cost>": two integers with one space between them. For
		// example, "2 50\n3 120" yields tiers (2, 50) and (3, 120). Parsing stops at the first
		// malformed line, such as an empty trailing line, and keeps the tiers read so far.
		foreach (string line in ABVariables.GEM_BOOST_TIERS.Value.Split('\n'))
		{
			string[] elements = line.Split(' ');
			if (elements.Length != 2) { return; }

			int bonus = 0;
			int cost = 0;

			if (!int.TryParse(elements[0], out bonus)) { return; }
			if (!int.TryParse(elements[1], out cost)) { return; }

			m_tiers.Add(new Tier(bonus, cost));
		}
	}

	/// <summary>
	/// The Conditional attributes remove calls to this method from builds where neither
	/// UNITY_EDITOR nor DEBUG is defined.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")][System.Diagnostics.Conditional("DEBUG")]
	public void debug_set_seconds_remaining(float time)
	{
		m_income_multiplier_effect.set_time(time);

		StopAllCoroutines();
		GameHelper.wait_to_call(this, on_boost_expiration, (float) SecondsRemaining);

		if (on_gem_boost_changed_event != null) { on_gem_boost_changed_event(false); }
	}

	#endregion

	#region Private Methods
	
	/// <summary>
	/// If time is still left on the effect when the timer fires, it waits again for the remainder;
	/// for example, 3 seconds left waits 3 more. Otherwise it clears the tier and tells listeners
	/// the boost ended.
	/// </summary>
	private void on_boost_expiration()
	{
		if (SecondsRemaining > 0)
		{
			GameHelper.wait_to_call(this, on_boost_expiration, (float)SecondsRemaining);
			return;
		}

		TierCurrent = -1;
		if (on_gem_boost_changed_event != null) { on_gem_boost_changed_event(false); }
	}

	#endregion

	#region Event Listeners

	/// <summary>
	/// Replaces the pending timer with one computed from SecondsRemaining as read on resume.
	/// </summary>
	private void on_application_resume_listener(bool new_session)
	{
		this.StopAllCoroutines();
		GameHelper.wait_to_call(this, on_boost_expiration, (float)SecondsRemaining);
	}

	#endregion

	#region Framework

	private void Awake()
	{
		Instance = this;
	}
	#endregion
}
