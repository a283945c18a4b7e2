using UnityEngine;

/// <summary>
/// A row of ScreenFestivalObjectives: one FestivalObjective with its sub-objectives.
/// </summary>
public class WidgetScrollableFestivalObjective : WidgetScrollable
{
	#region Buttons

	public void on_claim_click()
	{
		FestivalObjective objective = Data as FestivalObjective;
		if (objective == null || !objective.IsRewardReady)
			return;

		PopupManager.handle_reward(objective.Reward, true, UIShowSource.WidgetScrollableFestivalObjectiveButtonClaim);
	}

	#endregion
}
