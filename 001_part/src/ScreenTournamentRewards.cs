using UnityEngine;

/// <summary>
/// The tournament rewards per percentile; the reward earned is claimed from its row.
/// </summary>
public class ScreenTournamentRewards : ScreenBase
{
}
