using UnityEngine;

/// <summary>
/// Tells the player that a festival reward can be claimed; a click opens the objectives.
/// </summary>
public class ToastFestivalReward : ToastBase
{
	public override bool is_relevant()
	{
		return FestivalManager.NumUnclaimedRewards > 0;
	}

	public override void on_click()
	{
		base.on_click();

		dismiss();
		ScreenManager.show<ScreenFestivalObjectives>(UIShowSource.ToastFestivalReward);
	}
}
