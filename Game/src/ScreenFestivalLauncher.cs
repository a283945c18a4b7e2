using UnityEngine;

/// <summary>
/// The festival's entry screen, leading to its objectives and its crate shop.
/// </summary>
public class ScreenFestivalLauncher : ScreenBase
{
	#region Buttons

	public void on_currency_festival_click()
	{
		PopupManager.show<PopupFestivalCrates>(UIShowSource.ScreenFestivalLauncherButtonCurrencyFestival);
	}

	public void on_festival_objectives_click()
	{
		dismiss();
		ScreenManager.show<ScreenFestivalObjectives>(UIShowSource.ScreenFestivalLauncherButtonObjectives);
	}

	#endregion
}
