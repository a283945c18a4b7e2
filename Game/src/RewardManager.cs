/*
 * Hands out randomised rewards from a serialised list of reward tiers, indexed by TierType value.
 * setup must run before any fetch: it clears the debug overrides and parses a pipe-separated list
 * of forced exchanges from an AB variable. get_reward draws a weighted reward from one tier, or
 * the debug-chosen resource type, and builds it for the given source. The exchange methods swap an
 * offered reward for a different one, following the forced list by the saved exchange count first
 * and otherwise drawing randomly without the original type. Debug methods compile only in editor
 * or DEBUG builds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

//============================================================================//
public class RewardManager : MonoBehaviourSingleton< RewardManager >
{
   const string                           SAVE_KEY_NUM_REWARDS_EXCHANGED = "RewardManager::NumRewardsExchanged";
   /// <summary>
   /// Incent offers need more than this many reward crates opened, so at least 8.
   /// </summary>
   const int                              MIN_INCENT_NUM                 = 7;
   public static readonly PlayerResourceType[] PRESET_REWARDS            =
   {
      PlayerResourceType.TokenGachaBronze,
      PlayerResourceType.CurrencyPremium,
      PlayerResourceType.TokenProfitBoost,
      PlayerResourceType.CurrencySoftA,
      PlayerResourceType.CurrencyPremium,
      PlayerResourceType.TokenProfitBoost,
      PlayerResourceType.TokenGachaBronze
   };

   /// <summary>
   /// A tier's position in this list is its TierType value: get_reward casts the tier to int to
   /// find its entry, and editor_validate reassigns each entry's tier from its index.
   /// </summary>
   [SerializeField] List< RewardTierDefinition >  m_reward_tiers = null;

   /// <summary>
   /// Holds one forced resource type per exchange count: entry n applies while NumRewardsExchanged
   /// equals n, and once the count passes the end, exchanges are drawn at random.
   /// </summary>
   static List<PlayerResourceType>  s_forced_exchanges = null;

   //-----------------------------------------------------------------//
   public static PlayerResourceType DebugPlayerResourceType { get; private set; }
   public static bool               DebugIsAdvisor          { get; private set; }


   //=======================================================//
   // Public API                                            //
   //=======================================================//

   public static bool IsIncentAvailable
   {
      get 
      {  
         // Every condition must hold: the AB flag, more than MIN_INCENT_NUM crates, the player
         // level, a cooldown measured from the latest of the last purchase, offer wall and video
         // times, and video availability. Example: with a cooldown of 3600 and the latest of those
         // times 3000 seconds ago, no offer is made.
         return ABVariables.VIDEO_REWARD_CRATE_AVAILABLE.Value          &&
          Statistics.NumRewardCrates     > MIN_INCENT_NUM                &&
          PlayerManager.Level >= ABVariables.VIDEO_REWARD_CRATE_REQUIRED_LEVEL.Value &&
          ( Main.CurrentTime - Math.Max( ProductManager.LastPurchaseTime, Math.Max( IncentivizeManager.TimeOfferWall, IncentivizeManager.TimeVideo ) ) ) > ABVariables.VIDEO_REWARD_CRATE_COOLDOWN.Value &&
          IncentivizeManager.IsVideoAvailable;
      }
   }

   //-----------------------------------------------------------------//
   public static int NumRewardsExchanged
   {
      get { return SaveSystem.get_int( SAVE_KEY_NUM_REWARDS_EXCHANGED, 0 ); }
      set { SaveSystem.set_int( SAVE_KEY_NUM_REWARDS_EXCHANGED, value ); }
   }

   //-----------------------------------------------------------------//
   public static RewardBase fetch_exchange_reward( RewardPlayerResource reward, RewardSouce source )
   {
      // While the saved count still indexes the forced list, the forced type takes precedence over
      // a random draw; if the offered reward already is that type, null is returned and nothing is
      // swapped.
      if( s_forced_exchanges.is_index_valid( NumRewardsExchanged ) )
      {
         // Go one - it's the one the user was forced to exchange!
         if( s_forced_exchanges[ NumRewardsExchanged ] == reward.PlayerResourceType )
            return null;

         List< RewardTierDefinition > tiers = Data.m_reward_tiers;
         // The search starts at the offered reward's tier and moves up, so the forced type comes
         // from the same or a higher tier; tiers that lack it or give it zero weight are skipped,
         // and if none has it the random draw below runs.
         for( int i = (int)reward.TierType; i < tiers.Count; ++i )
         {
            RewardPlayerResource forced_reward = tiers[ i ].get_reward( s_forced_exchanges[ NumRewardsExchanged ] );
            if( forced_reward == null ) 
               continue;

            // Built with the festival bonus allowed; NumRewardsExchanged is not advanced here.
            forced_reward.build( source, true );
            return forced_reward;
         }
      }

      // Blacklisting the original type keeps the replacement from being the same resource.
      List< PlayerResourceType > blacklist = null;
      if( reward != null )
      {
         blacklist = new List<PlayerResourceType>();
         blacklist.Add( reward.PlayerResourceType );
      }

      return get_reward( reward.TierType, source, blacklist );
   }

   //-----------------------------------------------------------------//
   public static RewardBase fetch_incent_exchange_reward( RewardPlayerResource reward, RewardSouce source )
   {
      if( !IsIncentAvailable )
         return null;

      // A user should never exchange tokens for any of these reward types, unless they would be
      // over-capping (which is taken care of with forced exchanges)
      switch( reward.PlayerResourceType )
      {
         case PlayerResourceType.VIP: 
         case PlayerResourceType.VIPTime:
            return null;
      }
      
      // And skip rewards that don't need to be replaced with incent rewards.
      switch( reward.Source )
      {
         // Only crate key, daily gift and quest rewards go through the exchange; any other source
         // returns null.
         case RewardSouce.CrateKey: 
         case RewardSouce.DailyGift: 
         case RewardSouce.Quest: 
            return RewardManager.fetch_exchange_reward( reward, source );
      }

      return null;
   }

   //-----------------------------------------------------------------//
   public static RewardBase get_reward( TierType tier_type, RewardSouce source, List< PlayerResourceType > blacklist = null )
   {
      RewardBase reward = null;

      // A debug resource type replaces the random draw only when this tier offers it; otherwise
      // selection falls through to the normal weighted draw.
      if( DebugPlayerResourceType != PlayerResourceType.Invalid )
         reward = get_reward( tier_type, DebugPlayerResourceType, source );

      if( reward != null )
      {
         reward.build( source );
         return reward;
      }

      int tier_id = (int)tier_type;
      List< RewardTierDefinition > reward_tiers = Data.m_reward_tiers;
      // A tier outside the list or a null entry yields null instead of throwing.
      if( !reward_tiers.is_index_valid( tier_id ) || reward_tiers[ tier_id ] == null ) return null;

      // DebugIsAdvisor makes the tier try an advisor before the mixed draw.
      reward = reward_tiers[ tier_id ].get_random_reward( blacklist, DebugIsAdvisor );
      if( reward == null ) return null;

      reward.build( source );
      return reward;
   }

   //-----------------------------------------------------------------//
   public static RewardPlayerResource get_reward( TierType tier_type, PlayerResourceType player_resource_type, RewardSouce source )
   {
      int tier_id = (int)tier_type;
      List< RewardTierDefinition > reward_tiers = Data.m_reward_tiers;
      if( !reward_tiers.is_index_valid( tier_id ) || reward_tiers[ tier_id ] == null ) return null;

      // The tier lookup refreshes weights and matches only entries with nonzero weight, so a
      // resource the player can't currently receive returns null.
      RewardPlayerResource reward = reward_tiers[ tier_id ].get_reward( player_resource_type );
      if( reward == null ) return null;

      reward.build( source );
      return reward;
   }

   //-----------------------------------------------------------------//
   public static RewardPlayerResource get_reward( PlayerResourceType player_resource_type, RewardSouce source )
   {
      List< RewardTierDefinition > reward_tiers = Data.m_reward_tiers;
      // Tiers are tried in list order, so the lowest tier that currently offers the type wins.
      for( int i = 0; i < reward_tiers.Count; ++i )
      {
         RewardTierDefinition tier = reward_tiers[ i ];
         RewardPlayerResource reward = get_reward( tier.TierType, player_resource_type, source );
         if( reward != null )
            return reward;
      }

      return null;
   }

   //-----------------------------------------------------------------//
   public static void setup()
   {
      DebugPlayerResourceType = PlayerResourceType.Invalid;
      DebugIsAdvisor          = false;

      // Reset forced exchanges
      s_forced_exchanges = new List<PlayerResourceType>(3);
      // Names that resolve to Invalid are skipped, so each valid name after them moves up to an
      // earlier exchange count.
      string[] to_force = ABVariables.VIDEO_REWARD_CRATE_FORCED_EXCHANGES.Value.Split('|');
      for( int i = 0; i < to_force.Length; i++ )
      {
         PlayerResourceType id = PlayerResourceManager.get_player_resource_type( to_force[ i ] );
         if( id == PlayerResourceType.Invalid )
         {
            continue;
         }

         s_forced_exchanges.Add( id );
      }
   }

   //-----------------------------------------------------------------//
   public override void editor_validate()
   {
      // Each tier entry takes its list index as its tier, keeping the index-to-TierType mapping
      // that get_reward relies on.
      for( int i = 0; i < m_reward_tiers.Count; ++i )
         m_reward_tiers[ i ].editor_validate( (TierType)i );
   }

   //-----------------------------------------------------------------//
   [Conditional( "UNITY_EDITOR" ), Conditional( "DEBUG" )]
   public static void debug_clear_overrides()
   {
      DebugPlayerResourceType = PlayerResourceType.Invalid;
      DebugIsAdvisor          = false;
   }

   //-----------------------------------------------------------------//
   [Conditional( "UNITY_EDITOR" ), Conditional( "DEBUG" )]
   public static void debug_cycle_player_resource_type()
   {
      // The cycle moves to the next type after the current override in enum order, starting from
      // the front if the override isn't in the list; running past the end leaves the override
      // Invalid, which switches it off.
      PlayerResourceType prev = DebugPlayerResourceType;
      DebugPlayerResourceType = PlayerResourceType.Invalid;
      DebugIsAdvisor          = false;

      int index = Array.IndexOf( EnumList.PLAYER_RESOURCE_TYPE, prev );
      for( int i = index + 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i)
      {
         PlayerResourceType next = EnumList.PLAYER_RESOURCE_TYPE[ i ];

         // don't allow switch between festival currency types
         if (PlayerResourceManager.is_currency_festival(prev) && PlayerResourceManager.is_currency_festival(next)) continue;
         // don't allow switch between prestige currency types
         if (PlayerResourceManager.is_currency_prestige(prev) && PlayerResourceManager.is_currency_prestige(next)) continue;
         // don't allow switch between soft currency types
         if (PlayerResourceManager.is_currency_soft(prev) && PlayerResourceManager.is_currency_soft(next)) continue;
         // don't allow switching between income multipliers
         if (PlayerResourceManager.is_income_multiplier(prev) && PlayerResourceManager.is_income_multiplier(next)) continue;
         // ignore festival currencies if there is no active festival
         if (PlayerResourceManager.is_currency_festival(next) && FestivalManager.ActiveCurrencyFestival == PlayerResourceType.Invalid) continue;

         // A group member chosen here is then replaced by the active festival, prestige, soft
         // currency or income multiplier type, so the override names the type the current game
         // state uses.
         DebugPlayerResourceType = next;
         break;
      }

      // check to see if this is a group currency type and cache the real prestige/competitiveness type.
      if (PlayerResourceManager.is_currency_festival(DebugPlayerResourceType)) DebugPlayerResourceType = FestivalManager.ActiveCurrencyFestival;
      else if (PlayerResourceManager.is_currency_prestige(DebugPlayerResourceType)) DebugPlayerResourceType = KingdomManager.ActiveCurrencyPrestige;
      else if (PlayerResourceManager.is_currency_soft(DebugPlayerResourceType)) DebugPlayerResourceType = KingdomManager.ActiveCurrencySoft;
      else if (PlayerResourceManager.is_income_multiplier(DebugPlayerResourceType)) DebugPlayerResourceType = KingdomManager.ActiveIncomeMultipler;
   }

   //-----------------------------------------------------------------//
   [Conditional( "UNITY_EDITOR" ), Conditional( "DEBUG" )]
   public static void debug_toggle_advisor_override()
   {
      DebugPlayerResourceType = PlayerResourceType.Invalid;
      // Toggling the advisor override clears the resource override, so the two debug modes don't
      // combine.
      DebugIsAdvisor          = !DebugIsAdvisor;
   }
}
