using System.Text;
using UnityEngine;

/// <summary>
/// The tournament standings of the player's league, with the reward of the player's percentile.
/// </summary>
public class ScreenTournamentLeaderboard : ScreenBase
{
	[SerializeField] private UILabel m_label_league;
	[SerializeField] private UILabel m_label_standings;
	[SerializeField] private WidgetTournamentReward m_widget_reward;

	#region Buttons

	public void on_rewards_click()
	{
		dismiss();
		ScreenManager.show<ScreenTournamentRewards>(UIShowSource.ScreenTournamentLeaderboardButtonRewards);
	}

	#endregion

	#region ScreenBase

	/// <summary>
	/// One line per player, best income first.
	/// </summary>
	protected override void on_show_start()
	{
		base.on_show_start();

		StringBuilder standings = new StringBuilder();
		for (int i = 0; i < TournamentManager.Standings.Count; ++i)
		{
			TournamentServer.Entry entry = TournamentManager.Standings[i];
			standings.AppendLine(string.Format("{0}. {1} {2}", i + 1, entry.Name, StringDefinitions.double_to_string(entry.Score, 2, true)));
		}

		UIHelper.set_value(m_label_league, StringDefinitions.build_string(TournamentManager.CurrentLeague));
		UIHelper.set_value(m_label_standings, standings.ToString().TrimEnd());
		m_widget_reward.populate(TournamentManager.get_reward(TournamentManager.CurrentPercentile));

		start_timer();
	}

	/// <summary>
	/// The standings count as seen: the menu badges compare against them from now on.
	/// </summary>
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		TournamentManager.PreviousPercentile = TournamentManager.CurrentPercentile;
		TournamentManager.PreviousFriendIndex = TournamentManager.CurrentFriendIndex;
	}

	protected override void fetch_seconds()
	{
		m_seconds = TournamentManager.SecondsRemaining;
	}

	#endregion
}
