/*
 * Enumerates the notification kinds the game can raise. Invalid is a -1 sentinel, and most groups
 * have explicit values from 100 upward, so a member is identified by its integer value and not by
 * its place in the list.
 */
using UnityEngine;

public enum NotificationType
{
	Invalid = -1,

	/// <summary>
	/// PlayerLapsed00 through PlayerLapsed14 take the implicit values 0 to 14, so inserting a
	/// member here would shift every later implicit value.
	/// </summary>
	PlayerLapsed00,
	PlayerLapsed01,
	PlayerLapsed02,
	PlayerLapsed03,
	PlayerLapsed04,
	PlayerLapsed05,
	PlayerLapsed06,
	PlayerLapsed07,
	PlayerLapsed08,
	PlayerLapsed09,
	PlayerLapsed10,
	PlayerLapsed11,
	PlayerLapsed12,
	PlayerLapsed13,
	PlayerLapsed14,

	AvailableHouse = 100,
	AvailableAdvisor = 101,
	/// <summary>
	/// This member is declared out of numeric order: 105 sits between 101 and 102, so sorting by
	/// value differs from declaration order.
	/// </summary>
	AvailableFortuneWheel = 105,
	AvailableFranchise = 102,
	AvailableMilestone = 103,
	AvailablePrestige = 104,
	AvailableProfitBoost = 106,

	CurrencyPremiumSubscriptionReady = 107,
	CurrencyPremiumSubscriptionExpired = 108,
	CurrencyPremiumSubscriptionExpiringA = 109,
	CurrencyPremiumSubscriptionExpiringB = 110,
	ExpiringCurrencyPremiumSale = 111,

	ExpiringProfitBoost = 112,
	InefficientAdvisors = 113,
	LeftWithoutAchievement = 114,
	LeftWithoutAdvisorPurchase = 115,
	LeftWithoutFranchise = 116,
	LeftWithoutHouse = 117,
	LeftWithoutLuckyEvent = 118,
	LeftWithoutMilestone = 119,
	LeftWithoutOfferWallRewards = 120,
	LeftWithoutPerks = 121,

	/// <summary>
	/// Values 122 and 124 are not assigned to any member.
	/// </summary>
	LeftWithoutPrestige = 123,
	LeftWithoutProfitBoost = 125,

	OfflineLuckyEvent = 126,

	ProductCouponExpiringA = 127,
	ProductCouponExpiringB = 128,
	
	VIPExpired = 129,
	VIPExpiring = 130,

	TournamentActive = 140,
	TournamentConcludingA = 141,
	TournamentConcludingB = 142,
	TournamentConcludingC = 143,

	FestivalActiveA = 150,
	FestivalActiveB = 151,
	FestivalActiveC = 152,
	FestivalActiveD = 153,

	FestivalConcludingA = 154,
	FestivalConcludingB = 155,

	FestivalProductAvailable = 160,
	FestivalProductExpiring = 161,
}
