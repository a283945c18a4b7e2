/*
 * Rewards an amount of one player resource, configured as a min-max range with a weight. build
 * turns that into a concrete PlayerResourceDelta: festival currency becomes the active festival's,
 * tutorial rewards take the ceiling of the max, and other sources draw from the range. The drawn
 * value is scaled by max income per second for soft currency or by the held amount for prestige
 * currency, then passed through the global and tier advisor perks. cache_weight zeroes the weight
 * while the resource is not useful to the player, and claim adds the delta to the player's
 * resources.
 */
using System;
using UnityEngine;

//============================================================================//
[Serializable]
public class RewardPlayerResource : RewardBase
{
   [SerializeField] float                 m_min_value            = 0;
   [SerializeField] float                 m_max_value            = 0;
   [SerializeField] PlayerResourceType    m_player_resource_type = PlayerResourceType.Invalid;


   //=======================================================//
   // Public API                                            //
   //=======================================================//
   ////////////////////////////////////////////////////////////////////////////
   public RewardPlayerResource( PlayerResourceType player_resource_type, double amount, RewardSouce source, TierType tier_type, bool has_bonus_currency_festival = false )
   {
      m_player_resource_type = player_resource_type;
      // Min and max are equal, so build uses this amount without a random draw.
      m_min_value            = m_max_value = (float)amount;
      m_tier_type            = tier_type;

      // Building in the constructor leaves the reward ready to claim as soon as it exists.
      build( source, has_bonus_currency_festival );
   }

   //-----------------------------------------------------------------//
   public RewardPlayerResource( RewardPlayerResource template, RewardSouce source, TierType tier_type, bool has_bonus_currency_festival = false, bool auto_convert = true )
   {
      // With a null template the type stays Invalid and the range and weight stay 0.
      if( template != null )
      {
         m_player_resource_type = template.PlayerResourceType;
         m_min_value            = template.m_min_value;
         m_max_value            = template.m_max_value;
         m_weight = template.m_weight;
      }

      // at runtime, if a currency is required, substitute it with the active lineage currency type
      if (auto_convert)
      {
         // A template type that stands for a currency group is swapped for the active lineage's
         // member, or the active festival currency; auto_convert false keeps the template type as
         // is.
         if (PlayerResourceManager.is_currency_festival(m_player_resource_type)) m_player_resource_type = FestivalManager.ActiveCurrencyFestival;
         else if (PlayerResourceManager.is_currency_prestige(m_player_resource_type)) m_player_resource_type = KingdomManager.ActiveCurrencyPrestige;
         else if (PlayerResourceManager.is_currency_soft(m_player_resource_type)) m_player_resource_type = KingdomManager.ActiveCurrencySoft;
         else if (PlayerResourceManager.is_income_multiplier(m_player_resource_type)) m_player_resource_type = KingdomManager.ActiveIncomeMultipler;
      }
      m_tier_type = tier_type;

      build( source, has_bonus_currency_festival );
   }

   //-----------------------------------------------------------------//
   public PlayerResourceDelta PlayerResourceDelta      { get; private set; }
   public bool                IsAffectedByAdvisorPerk  { get; private set; }
   public PlayerResourceType  PlayerResourceType       { get { return m_player_resource_type; } }

   //-----------------------------------------------------------------//
   public override string UniqueID
   {
      get
      {
         // Cached after first use and built from the tier name and the editor display name; the
         // base editor_validate(TierType) clears it so a tier change shows up.
         if( string.IsNullOrEmpty( m_unique_id ) ) m_unique_id = string.Format( "{0}: {1}", EnumCache.TIER_TYPE[ m_tier_type ], m_editor_display_name );
         return m_unique_id;
      }
   }

   //-----------------------------------------------------------------//
   public override string DisplayName
   {
      get
      {
         // Before build, or without a delta, the name comes from the range: plural when
         // m_min_value exceeds 1.
         if( PlayerResourceDelta != null ) return StringDefinitions.build_string( PlayerResourceDelta );
         return m_min_value > 1 ? StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[ m_player_resource_type ] :
                                   StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE     [ m_player_resource_type ];
      }
   }

   //-----------------------------------------------------------------//
   public override void build( RewardSouce source, bool has_bonus_currency_festival = true )
   {
      base.build( source, has_bonus_currency_festival );

      PlayerResourceDelta     = null;
      IsAffectedByAdvisorPerk = false;

      // Runs on every build, so festival currency follows whichever festival is active at that
      // moment.
      if( PlayerResourceManager.is_currency_festival( m_player_resource_type ) ) m_player_resource_type = FestivalManager.ActiveCurrencyFestival;

      if( source == RewardSouce.Tutorial )
      {
         // Tutorial rewards skip randomness, scaling and perks: a max of 2.5 gives exactly 3.
         PlayerResourceDelta = new PlayerResourceDelta( m_player_resource_type, Math.Ceiling( m_max_value ) );
         return;
      }

      // A real range draws a float between min and max, while an equal min and max uses that value
      // directly.
      double amount = m_min_value != m_max_value ? UnityEngine.Random.Range( m_min_value, m_max_value ) : m_max_value;

      // if the currency is an hours reward (like income), scale the amount per unlock level.
      if (PlayerResourceManager.is_currency_soft(m_player_resource_type))
      {
         // Soft currency is counted in seconds of max income: 2 with an income of 50 per second
         // gives 100.
         amount *= BuildingManager.get_max_income_per_second(m_player_resource_type);
      }
      else if (PlayerResourceManager.is_currency_prestige(m_player_resource_type))
      {
         // Prestige currency is a fraction of what the player holds: 0.1 with 500 held gives 50.
         amount *= PlayerResourceManager.get_amount(m_player_resource_type);
      }

      // The global perk applies first and the tier perk then acts on that result; the final amount
      // is rounded up, e.g. 100.2 becomes 101.
      amount = apply_perk(TierType.Global, source, amount);
      amount = apply_perk(m_tier_type, source, amount);

      PlayerResourceDelta = new PlayerResourceDelta( m_player_resource_type, Math.Ceiling( amount ) );
   }

   //-----------------------------------------------------------------//
   public override void cache_weight()
   {
      // Starts at zero, so each return below keeps this reward out of weighted selection; only
      // when every check passes does the base copy m_weight.
      Weight = 0;

      // Tokens for features the player hasn't reached get zero weight: profit boost before any
      // Earth kingdom, prestige tokens before the first prestige, and quest tokens before any
      // quest crate.
      if( m_player_resource_type == PlayerResourceType.TokenProfitBoost && KingdomManager.get_max_kingdom_unlocked( LineageType.Earth ) == 0 ) return;
      if( m_player_resource_type == PlayerResourceType.TokenPrestige    && Statistics.get_num_prestiges()                                == 0 ) return;
      if( m_player_resource_type == PlayerResourceType.TokenQuest       && Statistics.NumRewardCratesQuest                               == 0 ) return;
      if( m_player_resource_type == PlayerResourceType.TokenQuestRefresh && Statistics.NumRewardCratesQuest                              == 0 ) return;

      if( m_player_resource_type == PlayerResourceType.VIPTime ) 
      {
         // VIP time is offered only to a VIP below max level whose time has run out.
         if( VIPManager.Level == 0 || VIPManager.IsMaxLevel || VIPManager.SecondsRemaining > 0 ) return;
      }
      if( m_player_resource_type == PlayerResourceType.VIP && VIPManager.IsMaxLevel )  return;

      if( m_player_resource_type == PlayerResourceType.CurrencyGoldEmpire && !GoldEmpireManager.IsAvailable )  return;

      if( PlayerResourceManager.is_currency_festival( m_player_resource_type ) && FestivalManager.FeatureState != FeatureState.Active )  return;
      if (AdvisorManager.is_every_advisor_maxed(m_player_resource_type)) return;

      LineageType lineage = KingdomManager.get_lineage_type( m_player_resource_type );
      // Resources tied to a lineage other than the active one are excluded; types with no lineage
      // pass this check.
      if (lineage != LineageType.Invalid && lineage != KingdomManager.ActiveLineage) return;

      base.cache_weight();
   }

   //-----------------------------------------------------------------//
   public override bool claim()
   {
      if( IsClaimed          ) return false;
      // An unbuilt reward has no delta and can't be claimed, and an already claimed reward returns
      // false without granting again.
      if( PlayerResourceDelta == null ) return false;

      // The resource is granted before base.claim adds any festival bonus and raises the claim
      // event.
      PlayerResourceManager.add_amount( PlayerResourceDelta, get_player_resource_source() );
      return base.claim();
   }

   //-----------------------------------------------------------------//
   public void editor_set( PlayerResourceType player_resource_type )
   {
      m_player_resource_type = player_resource_type;
   }

   //-----------------------------------------------------------------//
   public override void editor_validate( FestivalType festival_type )
   {
      // Festival currency entries are rewritten to the currency of the festival being validated.
      if( PlayerResourceManager.is_currency_festival( m_player_resource_type ) ) m_player_resource_type = FestivalManager.CURRENCY_FESTIVAL[ festival_type ];
   }

   //-----------------------------------------------------------------//
   public override void editor_validate()
   {
      m_editor_display_name = string.Format( "{0} [{1}-{2}]", EnumCache.PLAYER_RESOURCE_TYPE[ m_player_resource_type ],
                                                              StringDefinitions.double_to_string( m_min_value, 2 ),
                                                              StringDefinitions.double_to_string( m_max_value, 2 ) );
   }


   //=======================================================//
   // Protected API                                         //
   //=======================================================//
   protected PlayerResourceSource get_player_resource_source()
   {
      // Sources not listed map to PlayerResourceSource.Invalid.
      switch( Source )
      {
         case RewardSouce.AdVideo:      return PlayerResourceSource.AdVideo;
         case RewardSouce.DailyGift:    return PlayerResourceSource.DailyGift;
         case RewardSouce.Facebook:     return PlayerResourceSource.Facebook;
         case RewardSouce.FortuneWheel: return PlayerResourceSource.FortuneWheel;
         case RewardSouce.CrateKey:     return PlayerResourceSource.CrateKey;
         case RewardSouce.Festival:     return PlayerResourceSource.Festival;
         case RewardSouce.Quest:        return PlayerResourceSource.Quest;
         case RewardSouce.Tournament:   return PlayerResourceSource.Tournament;
         case RewardSouce.Tutorial:     return PlayerResourceSource.Tutorial;
      }

      return PlayerResourceSource.Invalid;
   }


   //=======================================================//
   // Private API                                           //
   //=======================================================//
   double apply_perk( TierType tier_type, RewardSouce source, double amount )
   {
      // The perk is chosen from the reward source and resource type, and its total value is summed
      // for the active lineage and the given tier.
      PerkType perk_type  = PerkBase.get_perk_type( source, m_player_resource_type );
      double   multiplier = AdvisorManager.get_total_value( perk_type, KingdomManager.ActiveLineage, KingdomType.Invalid, null, tier_type );
      // Values above 1 scale directly, so 1.5 turns 100 into 150, while values between 0 and 1 act
      // as a bonus fraction, so 0.2 turns 100 into 120; exactly 1, 0 or a negative value leaves
      // the amount and the flag unchanged.
      if( multiplier > 1.0f )
      {
         amount                  *= multiplier;
         IsAffectedByAdvisorPerk  = true;
      }
      else if( multiplier > 0.0f && multiplier < 1.0f)
      {
         amount                  += amount * multiplier;
         IsAffectedByAdvisorPerk  = true;
      }

      return amount;
   }
}
