/*
 * A serializable weighted reward that rolls a concrete amount from its min/max range and grants it
 * to the player at most once per roll. The Weight property lets a weighted picker skip rewards
 * that make no sense in the current game state by reporting zero. build_player_resource must run
 * before claim, since claim returns false while PlayerResourceChangeData is null; the constructor
 * runs it with tier 0. Each successful claim raises the static on_reward_claim_event.
 */
using UnityEngine;
using System;

[Serializable]
public class Reward: IWeightedObject
{
	[SerializeField]
	private float m_min_value;
	
	[SerializeField]
	private float m_max_value;
	
	[SerializeField]
	private int m_weight;

	public static event Action<Reward> on_reward_claim_event;
	
	[SerializeField]
	private PlayerResourceType m_player_resource_type = PlayerResourceType.Invalid;
	/// <summary>
	/// Min and max are both set to amount, so the roll equals amount before soft-currency scaling
	/// and rounding up; amount 1 of a non-soft resource yields exactly 1.
	/// </summary>
	public Reward(PlayerResourceType player_resource_type, double amount, PlayerResourceSource source)
	{
		m_player_resource_type = player_resource_type;
		m_min_value = m_max_value = (float)amount;
		build_player_resource(0, source);
	}
	
	public PlayerResourceChangeData PlayerResourceChangeData { get; private set; }
	
	public PlayerResourceSource Source { get; private set; }
	
	public int Tier { get; private set; }
	
	public bool Claimed { get; private set; }
	
	public PlayerResourceType PlayerResourceType
	{
		get{ return m_player_resource_type; }
	}
	
	public int Weight
	{
		// Returns 0 so weighted selection drops the reward when its resource is locked, already
		// active, maxed out or tied to another lineage; otherwise it returns the serialized
		// weight.
		get
		{
			if(m_player_resource_type == PlayerResourceType.TokenProfitBoost && KingdomManager.get_max_kingdom_unlocked(LineageType.Earth) == 0)
				return 0;
			
			if(m_player_resource_type == PlayerResourceType.TokenPrestige && Statistics.NumPrestiges == 0)
				return 0;				

			if(m_player_resource_type == PlayerResourceType.TokenQuest && !QuestManager.IsAvailable)
				return 0;
			
			if(m_player_resource_type == PlayerResourceType.VIPTime && (VIPManager.Level == 0 || VIPManager.SecondsRemaining > 0))
				return 0;
			
			if(AdvisorManager.is_every_advisor_maxed(m_player_resource_type))
				return 0;
			
			LineageType lineage_type = KingdomManager.get_lineage_type(m_player_resource_type);
			if(lineage_type != LineageType.Invalid && lineage_type != KingdomManager.ActiveLineage)
				return 0;
			
			return m_weight;
		}
	}

	public void build_player_resource(int tier, PlayerResourceSource source)
	{
		Tier = tier;
		Source = source;
		Claimed = false;
		
		// The float overload of Random.Range includes both ends, so equal bounds give that exact
		// value.
		double value = UnityEngine.Random.Range(m_min_value, m_max_value);
		
		// Soft currency scales the roll by the best income per second; a roll of 30.2 with income
		// 5 gives 151.
		if(PlayerResourceManager.is_currency_soft(m_player_resource_type))
		{
			LineageType lineage_type = KingdomManager.get_lineage_type(m_player_resource_type);
			value *= BuildingManager.get_max_income_per_second(m_player_resource_type);
		}
		
		// Rounds any fraction up, so 2.1 becomes 3 and a positive roll never becomes 0.
		value = Math.Ceiling(value);
		PlayerResourceChangeData = new PlayerResourceChangeData(m_player_resource_type, value);
	}
	
	//returns true if a reward was claimed
	public bool claim()
	{
		if(Claimed)
			return false;
		
		if(PlayerResourceChangeData == null)
			return false;
		
		// Claimed is set before granting and raising the event, so a handler that calls claim
		// again gets false.
		Claimed = true;
		PlayerResourceManager.add_amount(PlayerResourceChangeData, Source);
		
		if (on_reward_claim_event != null)
			on_reward_claim_event(this);
		
		return true;
	}
}
