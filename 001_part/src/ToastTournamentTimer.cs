using UnityEngine;

/// <summary>
/// Shows the time left in the active tournament.
/// </summary>
public class ToastTournamentTimer : ToastBase
{
}
