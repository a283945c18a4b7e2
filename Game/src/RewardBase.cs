/*
 * Shared base for rewards that are drawn by weight and claimed once. build must run before claim:
 * it normalises the tier, records the source, clears the claimed flag and, when asked and the
 * festival feature is active, attaches a bonus festival currency. cache_weight copies the
 * configured weight into the runtime Weight, which subclasses zero out when the reward shouldn't
 * be offered. claim grants the festival bonus and raises the static claim event for listeners.
 */
using System;
using UnityEngine;

//============================================================================//
[Serializable]
public abstract class RewardBase : DefinitionBase, IWeightedObject
{
   [SerializeField] protected int m_weight    = 0;
   protected string               m_unique_id = null;

   //=======================================================//
   // Delegates                                             //
   //=======================================================//
   public static event Action< RewardBase > on_reward_claim_event = null;

   //=======================================================//
   // Public API                                            //
   //=======================================================//
   public RewardSouce            Source              { get; protected set; }
   /// <summary>
   /// Bonus festival currency set by build; null means no bonus is granted on claim.
   /// </summary>
   public PlayerResourceDelta    CurrencyFestival    { get; private set; }
   public int                    Weight              { get; protected set; }

   //-----------------------------------------------------------------//
   public bool IsClaimed { get; private set; }

   //-----------------------------------------------------------------//
   public TierType TierType { get { return m_tier_type; } }

   //-----------------------------------------------------------------//
   public override int SortWeight
   {
      // Sorting uses the configured m_weight, not the runtime Weight, and the setter discards its
      // value.
      get { return m_weight; }
      set {}
   }

   [SerializeField] protected TierType m_tier_type = TierType.Invalid;

   //-----------------------------------------------------------------//
   public virtual void build( RewardSouce source, bool has_bonus_currency_festival = true )
   {
      clamp_tier_type();

      Source     = source;
      IsClaimed  = false;
      // Passing false, or an inactive festival feature, leaves CurrencyFestival null, so claim
      // grants no bonus.
      if( has_bonus_currency_festival && FestivalManager.FeatureState == FeatureState.Active ) CurrencyFestival = FestivalManager.get_reward_currency( this );
      else                                                                                     CurrencyFestival = null;
   }

   //-----------------------------------------------------------------//
   public virtual void cache_weight()
   {
      Weight = m_weight;
   }

   //-----------------------------------------------------------------//
   public virtual bool claim()
   {
      // The base performs no IsClaimed check of its own; the subclasses shown here test it before
      // calling in.
      IsClaimed = true;
      if( CurrencyFestival != null )     PlayerResourceManager.add_amount( CurrencyFestival, PlayerResourceSource.Festival );
      if( on_reward_claim_event != null) on_reward_claim_event( this );
      return true;
   }

   //-----------------------------------------------------------------//
   public abstract void editor_validate( FestivalType festival_type );

   //-----------------------------------------------------------------//
   public virtual void editor_validate( TierType tier_type )
   {
      // Clearing m_unique_id makes subclasses that build it lazily recompute it with the new tier.
      m_unique_id = null;
      m_tier_type = tier_type;
      clamp_tier_type();
   }


   //=======================================================//
   // Protected API                                         //
   //=======================================================//
   protected virtual void clamp_tier_type()
   {
      // Any tier other than Bronze, Silver or Gold, including Invalid, becomes Bronze.
      switch( m_tier_type )
      {
         case TierType.Bronze:
         case TierType.Silver:
         case TierType.Gold:
            break;
         default:
            m_tier_type = TierType.Bronze;
            break;
      }
   }
}
