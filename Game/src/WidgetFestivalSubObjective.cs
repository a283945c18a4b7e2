using UnityEngine;

/// <summary>
/// One sub-objective inside a festival objective row, with its progress and its reward.
/// </summary>
public class WidgetFestivalSubObjective : MonoBehaviour
{
	[SerializeField] private UILabel m_label_reward;
	[SerializeField] private UILabel m_label_progress;

	private FestivalObjective.SubObjective m_sub_objective;

	#region Methods

	/// <summary>
	/// Progress is the festival currency held against the goal.
	/// </summary>
	public void populate(FestivalObjective.SubObjective sub_objective)
	{
		m_sub_objective = sub_objective;
		name = sub_objective.UniqueID;

		UIHelper.set_value(m_label_reward, string.Format("{0}: {1}", sub_objective.UniqueID, sub_objective.Reward.DisplayName));
		if (sub_objective.IsClaimed)
			UIHelper.set_loc(m_label_progress, "LABEL_CLAIMED");
		else
			UIHelper.set_progress(m_label_progress, Mathf.Round(Mathf.Min(sub_objective.Progress, 1f) * (float)sub_objective.Goal), sub_objective.Goal);
	}

	#endregion

	#region Buttons

	public void on_claim_click()
	{
		if (m_sub_objective == null || !m_sub_objective.IsRewardReady)
			return;

		PopupManager.handle_reward(m_sub_objective.Reward, true, UIShowSource.WidgetFestivalSubObjectiveButtonClaim);
	}

	#endregion
}
