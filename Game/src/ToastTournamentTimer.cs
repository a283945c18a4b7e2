using UnityEngine;

/// <summary>
/// Shows the time left in the active tournament. A click shows its state, or, while it can be
/// joined, the way in: the Facebook or guest login, then the prestige that enrolls.
/// </summary>
public class ToastTournamentTimer : ToastBase
{
	public override bool is_relevant()
	{
		return TournamentManager.IsAvailable;
	}

	public override void on_click()
	{
		base.on_click();

		dismiss();
		if (TournamentManager.IsEnrolled || TournamentManager.FeatureState != FeatureState.Active)
			PopupManager.show<PopupTournamentState>(UIShowSource.ToastTournamentTimer);
		else if (GCFacebookManager.Instance.IsLoggedIn)
			PopupManager.show<PopupTournamentPrestige>(UIShowSource.ToastTournamentTimer);
		else
			PopupManager.show<PopupTournamentLogin>(UIShowSource.ToastTournamentTimer);
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		start_timer();
	}

	protected override void fetch_seconds()
	{
		m_seconds = TournamentManager.SecondsRemaining;
	}
}
