using UnityEngine;

/// <summary>
/// Shows the time left in the active festival; a click opens the festival.
/// </summary>
public class ToastFestivalTimer : ToastBase
{
	public override bool is_relevant()
	{
		return FestivalManager.IsAvailable;
	}

	public override void on_click()
	{
		base.on_click();

		dismiss();
		ScreenManager.show<ScreenFestivalLauncher>(UIShowSource.ToastFestivalTimer);
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		start_timer();
	}

	protected override void fetch_seconds()
	{
		m_seconds = FestivalManager.SecondsRemaining;
	}
}
