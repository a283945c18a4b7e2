/*
 * Names the sources that can change a player resource. Invalid is -1, and the rest take implicit
 * values from 0 in declaration order.
 */
using UnityEngine;

public enum PlayerResourceSource
{
	Invalid = -1,

	Achievement,
	AdVideo,
	AdvisorDuplicate,
	AdvisorPreset,
	CloudPatch,
	CloudSaveResolution,
	CrateKey,
	DailyGift,
	Debug,
	Facebook,
	Festival,
	FortuneWheel,
	Franchise,
	GoldEmpire,
	ProfitBoost,

	/// <summary>
	/// No member here has an explicit value, so inserting one anywhere shifts the integer value of
	/// every later member.
	/// </summary>
	IAP,
	IAPEntitlement,
	IAPSubscription,

	LuckyEvent,
	NotEnoughCurrency,
	Notifications,
	Tapjoy,
	IronSource,
	Patch,
	Pack,
	Perk,
	Prestige,
	PrestigeRebuild,
	ProductGacha,
	ProductGoldEmpire,
	ProductInterstitial,
	ProductShop,
	PushNotification,
	PushNotificationRefund,
	Quest,
	QuestRefresh,
	Tap,
	Tournament,
	Tutorial,
	UnitTest,
	UpgradeHouse,
	UpgradeFranchise,
	VIP,
	GemBoost,
}
