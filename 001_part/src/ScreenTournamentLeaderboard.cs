using UnityEngine;

/// <summary>
/// The tournament standings of the player's league.
/// </summary>
public class ScreenTournamentLeaderboard : ScreenBase
{
}
