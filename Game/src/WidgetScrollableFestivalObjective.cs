/*
 * Displays one festival objective row. refresh writes the reward label and either a claimed label
 * or a progress count. It then keeps one active sub-objective widget per sub-objective, cloning
 * the inspector-assigned template under the same parent as needed. The claim button hands a ready
 * reward to PopupManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of ScreenFestivalObjectives: one FestivalObjective with its sub-objectives.
/// </summary>
public class WidgetScrollableFestivalObjective : WidgetScrollable
{
	[SerializeField] private UILabel m_label_reward;
	[SerializeField] private UILabel m_label_progress;
	[SerializeField] private WidgetFestivalSubObjective m_widget_sub_objective;

	/// <summary>
	/// The template widget itself becomes the first entry. Entries are only ever added, never
	/// removed.
	/// </summary>
	private List<WidgetFestivalSubObjective> m_widgets_sub_objective = new List<WidgetFestivalSubObjective>();

	#region Buttons

	public void on_claim_click()
	{
		FestivalObjective objective = Data as FestivalObjective;
		// Clicks on data that is not a FestivalObjective, or before the reward is ready, do
		// nothing.
		if (objective == null || !objective.IsRewardReady)
			return;

		PopupManager.handle_reward(objective.Reward, true, UIShowSource.WidgetScrollableFestivalObjectiveButtonClaim);
	}

	#endregion

	#region WidgetScrollable

	/// <summary>
	/// Progress counts the sub-objectives that reached their goal; each sub-objective gets a widget
	/// copied from the first.
	/// </summary>
	public override void refresh()
	{
		FestivalObjective objective = Data as FestivalObjective;
		if (objective == null)
			return;

		name = objective.UniqueID;
		FestivalObjective.SubObjective[] sub_objectives = objective.SubObjectives;
		UIHelper.set_value(m_label_reward, string.Format("{0}: {1}", objective.UniqueID, objective.DisplayName));
		// Progress is scaled by the sub-objective count and rounded: a Progress of 0.5 with 4
		// sub-objectives passes 2 and 4 to set_progress.
		if (objective.IsClaimed)
			UIHelper.set_loc(m_label_progress, "LABEL_CLAIMED");
		else
			UIHelper.set_progress(m_label_progress, Mathf.RoundToInt(objective.Progress * sub_objectives.Length), sub_objectives.Length);

		if (m_widgets_sub_objective.Count == 0)
			m_widgets_sub_objective.Add(m_widget_sub_objective);
		while (m_widgets_sub_objective.Count < sub_objectives.Length)
			m_widgets_sub_objective.Add(Instantiate(m_widget_sub_objective, m_widget_sub_objective.transform.parent));

		for (int i = 0; i < m_widgets_sub_objective.Count; ++i)
		{
			// Widgets beyond the current sub-objective count are deactivated rather than
			// destroyed, so a later refresh with more sub-objectives reuses them before cloning
			// new ones.
			NGUITools.SetActive(m_widgets_sub_objective[i], i < sub_objectives.Length);
			if (i < sub_objectives.Length)
				m_widgets_sub_objective[i].populate(sub_objectives[i]);
		}
	}

	#endregion
}
