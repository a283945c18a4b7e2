/*
 * Holds one tier's pools of advisor rewards and player-resource rewards, which are chosen by
 * weight. get_reward looks up a specific resource entry after refreshing weights, so only entries
 * available right now match. get_random_reward either tries the advisor pool first or draws one
 * candidate from each pool and picks between them by weight. editor_validate pushes the tier down
 * to every entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//============================================================================//
[Serializable]
public class RewardTierDefinition : DefinitionBase
{
   [SerializeField] List< RewardAdvisor >       m_advisors  = null;
   [SerializeField] List< RewardPlayerResource> m_rewards   = null;
   [SerializeField] TierType                    m_tier_type = TierType.Invalid;

   //=======================================================//
   // Public API                                            //
   //=======================================================//
   public override string DisplayName { get { return EnumCache.TIER_TYPE[ m_tier_type ]; } }
   public override string UniqueID    { get { return m_tier_type.ToString(); } }

   //-----------------------------------------------------------------//
   public override int SortWeight
   {
      get { return (int)m_tier_type; }
      set {}
   }

   //-----------------------------------------------------------------//
   public TierType TierType { get { return m_tier_type; } }

   //-----------------------------------------------------------------//
   public void editor_validate( TierType tier_type )
   {
      m_tier_type = tier_type;

      // Each entry's tier is reset to this one and re-clamped, which also clears cached unique
      // ids.
      m_advisors.ForEach( ( RewardAdvisor x ) => { x.editor_validate( m_tier_type ); } );
      m_rewards .ForEach( ( RewardPlayerResource x ) => { x.editor_validate( m_tier_type ); } );
   }

   //-----------------------------------------------------------------//
   public RewardPlayerResource get_reward( PlayerResourceType player_resource_type )
   {
      // Before any Earth kingdom is unlocked, a profit boost request is served as CurrencySoftA,
      // in line with the weight rule that blocks profit boost until then.
      if( player_resource_type == PlayerResourceType.TokenProfitBoost && KingdomManager.get_max_kingdom_unlocked( LineageType.Earth ) == 0 ) player_resource_type = PlayerResourceType.CurrencySoftA;
      // Weights are recomputed on each lookup so availability reflects the current game state;
      // Find returns the first matching entry with nonzero weight, or null.
      WeightedObjectHelper.cache_weights( m_rewards );
      return m_rewards.Find( ( RewardPlayerResource x ) => { return x.PlayerResourceType == player_resource_type && x.Weight != 0; } );
   }

   //-----------------------------------------------------------------//
   public RewardBase get_random_reward( List< PlayerResourceType > blacklist, bool is_advisor )
   {
      // Advisor-first mode falls through to the mixed draw when no advisor is drawn.
      if( is_advisor )
      {
         RewardAdvisor advisor_reward = WeightedObjectHelper.get_random_weighted_entry( m_advisors );
         if( advisor_reward != null ) return advisor_reward;
      }

      // Removes entries by resource type; a null or empty blacklist uses the full list without
      // copying it.
      List< RewardPlayerResource > rewards = null == blacklist || blacklist.Count == 0 ? m_rewards : 
                                                                                         m_rewards.FindAll( ( RewardPlayerResource x ) => { return blacklist.IndexOf( x.PlayerResourceType ) < 0; } );

      // One resource and one advisor are drawn from their own pools, and those two candidates then
      // go through a second weighted draw.
      List< RewardBase > q = new List< RewardBase >() { WeightedObjectHelper.get_random_weighted_entry( rewards ),
                                                        WeightedObjectHelper.get_random_weighted_entry( m_advisors ) };
      return WeightedObjectHelper.get_random_weighted_entry( q );
   }
}
