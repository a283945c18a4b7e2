/*
 * Names tournament actions, debug ones first, numbered 0 to 8 by declaration position. No member
 * has an explicit value.
 */
using UnityEngine;

public enum RESTfulActionType
{
	TournamentDebugCalculate,
	TournamentDebugCreate,
	TournamentDebugEnd,
	TournamentDebugReset,
	TournamentGetLeaderboard,
	TournamentGetPercentile,
	TournamentGetState,
	TournamentEnroll,
	TournamentPostIncome,
}
