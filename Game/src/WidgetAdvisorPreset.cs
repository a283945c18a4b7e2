/*
 * Previous and next both step by one from the active lineage's current preset index. select_preset
 * ignores any index outside 0 to PRESET_COUNT - 1, calls unlock_preset for an index above the
 * preset level, then activates the preset and refreshes the labels. While presets are locked, the
 * labels show the requirement and no price.
 */
using UnityEngine;

/// <summary>
/// The preset of the active lineage's advisors: steps to the previous or next preset, each keeping
/// its own set of slots. Stepping past the presets the player has buys the next one.
/// </summary>
public class WidgetAdvisorPreset : MonoBehaviour
{
	#region Inspector
	[SerializeField] private UILabel m_label_preset = null;
	[SerializeField] private UILabel m_label_price  = null;
	#endregion

	#region Methods
	public void on_preset_next_click()
	{
		select_preset(AdvisorManager.get_preset_index(KingdomManager.ActiveLineage) + 1);
	}

	public void on_preset_previous_click()
	{
		select_preset(AdvisorManager.get_preset_index(KingdomManager.ActiveLineage) - 1);
	}

	public void refresh()
	{
		LineageType lineage_type = KingdomManager.ActiveLineage;
		if (!AdvisorManager.IsPresetsUnlocked)
		{
			UIHelper.set_loc(m_label_preset, "LABEL_ADVISOR_PRESETS_LOCKED", AdvisorManager.PRESET_REQUIREMENT);
			UIHelper.set_value(m_label_price, string.Empty);
			return;
		}
		UIHelper.set_loc(m_label_preset, "LABEL_ADVISOR_PRESET", AdvisorManager.get_preset_index(lineage_type) + 1, AdvisorManager.PRESET_COUNT);
		// The price shown is for the level just above the owned one. For example, with
		// PRESET_COUNT 3 and level 2, next_level is 3, and the price label is emptied.
		int next_level = AdvisorManager.get_preset_level(lineage_type) + 1;
		if (next_level < AdvisorManager.PRESET_COUNT)
		{
			UIHelper.set_value(m_label_price, AdvisorManager.get_preset_price(lineage_type, next_level));
		}
		else
		{
			UIHelper.set_value(m_label_price, string.Empty);
		}
	}

	private void select_preset(int preset_index)
	{
		LineageType lineage_type = KingdomManager.ActiveLineage;
		if (preset_index < 0 || preset_index >= AdvisorManager.PRESET_COUNT)
		{
			return;
		}
		// unlock_preset is called before activate_preset, so a preset above the level gets its
		// unlock attempt before it is activated.
		if (preset_index > AdvisorManager.get_preset_level(lineage_type))
		{
			AdvisorManager.unlock_preset(lineage_type, preset_index);
		}
		AdvisorManager.activate_preset(lineage_type, preset_index);
		refresh();
	}
	#endregion

	#region Listeners
	private void on_advisor_passive_bonus_changed_listener()
	{
		refresh();
	}
	#endregion

	#region MonoBehaviour
	private void OnEnable()
	{
		AdvisorManager.on_advisor_passive_bonus_changed_event += on_advisor_passive_bonus_changed_listener;
		// The event subscription happens even before the game is initialized, so a later bonus
		// change still refreshes the labels.
		if (Main.IsGameInitialized)
		{
			refresh();
		}
	}

	private void OnDisable()
	{
		AdvisorManager.on_advisor_passive_bonus_changed_event -= on_advisor_passive_bonus_changed_listener;
	}
	#endregion
}
