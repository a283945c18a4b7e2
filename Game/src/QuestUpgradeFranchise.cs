/*
 * Tracks a quest that asks the player to raise the highest Franchise building level in the active
 * lineage by a set number of levels. setup has to run first, because it builds the two save keys
 * from the quest type and subscribes to building upgrades. activate then records the current
 * highest level as the starting progress and saves start plus m_levels as the goal, so both values
 * survive a reload through SaveSystem. After that, each Franchise upgrade past the current
 * progress moves progress forward by the difference.
 */
using UnityEngine;

//============================================================================//
public class QuestUpgradeFranchise : QuestBase
{
   /// <summary>
   /// Number of levels to gain beyond the level found at activation; with 0 the goal equals the
   /// starting level.
   /// </summary>
   [SerializeField] int                 m_levels                         = 0;
   string                               m_save_key_goal                  = null;
   string                               m_save_key_progress_initial      = null;


   //=======================================================//
   // Public API                                            //
   //=======================================================//
   public override double Goal            { get { return SaveSystem.get_double( m_save_key_goal,                0 ); } }
   public override double ProgressInitial { get { return SaveSystem.get_double( m_save_key_progress_initial, 0 ); } }

   //-----------------------------------------------------------------//
   public override void activate()
   {
      base.activate();

      int progress_initial = BuildingManager.get_highest_level( KingdomManager.ActiveLineage, BuildingType.Franchise );
      // Example: a highest Franchise level of 12 and m_levels of 3 gives a goal of 15.
      int goal             = progress_initial + m_levels;

      Progress = progress_initial;
      SaveSystem.set_double( m_save_key_goal, goal );
      SaveSystem.set_double( m_save_key_progress_initial, progress_initial );
   }

   //-----------------------------------------------------------------//
   public override void setup()
   {
      base.setup();

      m_save_key_goal                  = SAVE_KEY_PREFIX + EnumCache.QUEST_TYPE[ QuestType ] + "Goal";
      m_save_key_progress_initial      = SAVE_KEY_PREFIX + EnumCache.QUEST_TYPE[ QuestType ] + "ProgressInitial";
      BuildingBase.on_building_upgraded_event += on_building_upgraded_listener;
   }

   //-----------------------------------------------------------------//
   public override void editor_validate()
   {
      base.editor_validate();
      m_quest_type = QuestType.UpgradeFranchise;
   }


   //=======================================================//
   // Private API                                           //
   //=======================================================//
   void on_building_upgraded_listener( BuildingBase building, BuildingBase.UpgradeInfo upgrade_info )
   {
      if( building.BuildingType != BuildingType.Franchise ) return;
      // Only upgrades that go past current progress count, so upgrading a lower Franchise, or
      // reaching a level already counted, leaves progress unchanged.
      if( building.Level <= Progress )                      return;

      // Passes the gain, not the level: with progress 12, a Franchise reaching 13 calls
      // update_progress(1).
      update_progress( building.Level - Progress );
   }
}
