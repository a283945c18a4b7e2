/*
 * Rewards the player with an advisor. The advisor comes either from an id set in the editor or
 * from the "random_id" sentinel, and in the sentinel case the caller supplies the concrete advisor
 * through build(AdvisorBase, ...). The Advisor property looks the advisor up lazily and caches it.
 * cache_weight zeroes the weight when the advisor can't usefully be granted, and claim adds copies
 * of the advisor whose count and source depend on the reward's Source. When no tier is set, the
 * tier follows the advisor's rarity.
 */
using System;
using UnityEngine;

//============================================================================//
[Serializable]
public class RewardAdvisor : RewardBase
{
   /// <summary>
   /// Sentinel id marking a reward whose advisor is chosen at build time rather than looked up by
   /// id.
   /// </summary>
   const string            RANDOM_ID            = "random_id";

   [SerializeField] string m_advisor_id         = null;
   /// <summary>
   /// Cached advisor, filled either by the lazy lookup in Advisor or by build(AdvisorBase, ...) for
   /// random rewards.
   /// </summary>
   AdvisorBase             m_advisor            = null;


   //=======================================================//
   // Public API                                            //
   //=======================================================//
   public override string DisplayName { get { return Advisor != null ? Advisor.DisplayName : string.Empty; } }
   public override string UniqueID    { get { return m_advisor_id; } }

   //-----------------------------------------------------------------//
   public AdvisorBase Advisor
   {
      get
      {
         // Random rewards are never looked up by id, so their m_advisor stays null until
         // build(AdvisorBase, ...) assigns it.
         if( m_advisor == null && !IsRandom ) m_advisor = AdvisorManager.get_advisor( m_advisor_id );
         return m_advisor;
      }
   }

   //-----------------------------------------------------------------//
   public bool IsRandom { get { return m_advisor_id == RANDOM_ID; } }

   //-----------------------------------------------------------------//
   public override void build( RewardSouce source, bool has_bonus_currency_festival = true )
   {
      if( Advisor == null ) {}

      base.build( source, has_bonus_currency_festival );
   }

   //-----------------------------------------------------------------//
   public void build( string advisor_id, RewardSouce source )
   {
      // Only fills an empty id, so an id already configured in the editor wins over the one passed
      // in.
      if( string.IsNullOrEmpty( m_advisor_id ) ) m_advisor_id = advisor_id;
      build( source );
   }

   //-----------------------------------------------------------------//
   public void build( AdvisorBase advisor, RewardSouce source )
   {
      // Assigns only for the random sentinel; for a fixed id the passed advisor is ignored and the
      // lookup by id stands.
      if( IsRandom ) m_advisor = advisor;
      build( source );
   }

   //-----------------------------------------------------------------//
   public override void cache_weight()
   {
      // Weight starts at 0, so each early return below leaves this reward with zero weight; only a
      // grantable advisor reaches the base, which copies m_weight.
      Weight = 0;

      // Zero weight when there is no advisor, when it is already at max level, when its lineage is
      // still locked, or when it belongs to a festival other than the active one; advisors whose
      // lineage or festival is Invalid skip those two checks.
      if( Advisor == null                                                ) return;
      if( Advisor.IsMaxLevel                                             ) return;
      /////////////////////////////////////////////////////////////////////
      if( Advisor.LineageType != LineageType.Invalid &&
          !KingdomManager.is_lineage_unlocked( Advisor.LineageType )     ) return;
      /////////////////////////////////////////////////////////////////////
      if( Advisor.FestivalType != FestivalType.Invalid &&
          ( Advisor.FestivalType != FestivalManager.ActiveFestival ) )       return;
      /////////////////////////////////////////////////////////////////////

      base.cache_weight();
   }

   //-----------------------------------------------------------------//
   public override bool claim()
   {
      if( IsClaimed  ) return false;
      if( Advisor == null ) return false;

      // The advisor copies are added before base.claim marks the reward claimed and grants any
      // festival bonus; a null Advisor returns false above without touching IsClaimed.
      Advisor.increment_count( get_advisor_count(), get_advisor_source() );
      return base.claim();
   }

   //-----------------------------------------------------------------//
   public int get_advisor_count()
   {
      // Grants AdvisorCountForMaxLevel copies at once to tutorial advisors from a Tutorial source
      // and to non-gacha festival advisors from a Festival source; every other case grants one
      // copy, e.g. a gacha festival advisor from a Festival source gets 1.
      if( Source == RewardSouce.Tutorial && Advisor.IsTutorial                     ) return AdvisorManager.AdvisorCountForMaxLevel;
      if( Source == RewardSouce.Festival && Advisor.FestivalType != FestivalType.Invalid &&
          !( Advisor.IsGacha ) ) return AdvisorManager.AdvisorCountForMaxLevel;
      return 1;
   }

   //-----------------------------------------------------------------//
   public AdvisorSource get_advisor_source()
   {
      // Sources other than Festival, Tournament and Tutorial map to AdvisorSource.Invalid.
      switch( Source )
      {
         case RewardSouce.Festival:   return AdvisorSource.Festival;
         case RewardSouce.Tournament: return AdvisorSource.Tournament;
         case RewardSouce.Tutorial:   return AdvisorSource.Tutorial;
      }

      return AdvisorSource.Invalid;
   }


   //=======================================================//
   // Private API                                           //
   //=======================================================//
   //-----------------------------------------------------------------//
   public override void editor_validate()
   {
      // The editor name falls back in this order: "NO ADVISOR" for an empty id, "Random Advisor"
      // for the sentinel, the raw id, and then the advisor's simplified name when the editor
      // lookup finds it.
      if( string.IsNullOrEmpty( m_advisor_id ) )
      {
         m_editor_display_name = "NO ADVISOR";
         return;
      }

      if( IsRandom )
      {
         m_editor_display_name = "Random Advisor";
         return;
      }

      m_editor_display_name = m_advisor_id;
      AdvisorBase advisor = editor_get_advisor();
      if( advisor != null ) m_editor_display_name = advisor.DisplayNameSimplified;
   }

   //-----------------------------------------------------------------//
   public override void editor_validate( FestivalType festival_type )
   {
      AdvisorBase advisor = editor_get_advisor();
      if( advisor == null             ) return;
      if( advisor.FestivalType == FestivalType.Invalid ) return;
   }

   //-----------------------------------------------------------------//
   public AdvisorBase editor_get_advisor()
   {
      return AdvisorManager.editor_get_advisor( m_advisor_id );
   }

   //-----------------------------------------------------------------//
   protected override void clamp_tier_type()
   {
      // Reads the cached field directly, so the rarity mapping applies only once the advisor has
      // been resolved or assigned and no tier is set yet; ThreeStar maps to Silver and FiveStar to
      // Gold. Any case left Invalid is turned into Bronze by the base clamp.
      if( m_tier_type == TierType.Invalid && m_advisor != null )
      {
         switch( m_advisor.Rarity )
         {
            case AdvisorRarity.OneStar:    m_tier_type = TierType.Bronze; break;
            case AdvisorRarity.TwoStar:    m_tier_type = TierType.Silver; break;
            case AdvisorRarity.ThreeStar:  m_tier_type = TierType.Silver; break;
            case AdvisorRarity.FourStar:   m_tier_type = TierType.Gold;   break;
            case AdvisorRarity.FiveStar:   m_tier_type = TierType.Gold;   break;
         }
      }

      base.clamp_tier_type();
   }
}
