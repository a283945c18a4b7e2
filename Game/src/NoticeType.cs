using UnityEngine;

/// <summary>
/// The menu badges kept by NoticeManager.
/// </summary>
public enum NoticeType
{
	Invalid = -1,
	Achievements,
	AdvisorGacha,
	Advisors,
	Festival,
	FortuneWheel,
	FortuneWheelFree,
	GoldEmpire,
	IronSourcePoints,
	Prestige,
	ProfitBoost,
	Quest,
	RewardCrate,
	Shop,
	SocialFriends,
	SocialRequests,
	TapjoyIncent,
	TapjoyPoints,
	TournamentFriendIndex,
	TournamentPercentile,
	VIP,
}
