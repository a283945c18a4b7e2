/*
 * Identifies sounds by integer value, grouped in blocks: buttons from 0, UI from 50, events from
 * 100, currency from 200, loot at 300 and music from 1000. Members without explicit values count
 * up from the last explicit one.
 */
using UnityEngine;

public enum SoundType
{
	Invalid = -1,

	/// <summary>
	/// ButtonAccept00 to ButtonAccept03 take 0 to 3. The other button sounds sit at multiples of
	/// ten.
	/// </summary>
	ButtonAccept00 = 0,
	ButtonAccept01,
	ButtonAccept02,
	ButtonAccept03,
	ButtonDismiss00 = 10,
	ButtonUnavailable = 20,
	ButtonPowerUpToggle = 30,

	/// <summary>
	/// The UI sounds run consecutively from 50 to 80, so a member added at the end of this block
	/// would take 81.
	/// </summary>
	UIMapTap = 50,
	UIProductionCycle,
	UIBuildMilestone,
	UIRapidUpgrade,
	UIUpgrade,
	UIToasterSlide,
	UIAdvisorWheelBeep,
	UIAdvisorWheelPop,
	UIUpgradePay,
	UIPremiumSpend,
	UIPremiumPurchase,
	UIAdvisorWheelReveal,
	UIBuzzer,
	UIRewardCrateOpen,
	UISacrificeBizbot,
	UIAdvisorSwap,
	UIAdvisorSelect,
	UIFastTravelLocalClose,
	UIFastTravelLocalOpen,
	UIFastTravelLineageClose,
	UIFastTravelLineageOpen,
	UIAdvisorWheelReveal1,
	UIAdvisorWheelReveal2,
	UIAdvisorWheelReveal3,
	UIAdvisorWheelReveal4,
	UIAdvisorWheelReveal5,
	UICheckBoxSlam,
	UIAdvisorCollectedSlam,
	UIAdvisorLevelUp,
	UIFillProfitBoostMeter,
	UIGildedPaletteReveal,

	EventCurrencyPremium00 = 100,
	EventActivateBizbots,
	EventRocketBlastOff,
	EventLuckyAppear,
	EventLuckyOpen,
	EventLuckyCollect,
	EventLuckyFlyoff,
	EventPrestigeChoir,
	EventStarGateOpen,
	EventFortuneWheelSpin,

	CurrencyCashFlyoffLanding = 200,
	CurrencyCashFlyoff,
	CurrencyCashFlyoffChimes,
	CurrencyCashCritical,
	CurrencyMidasFlyoff,
	CurrencyMidasTapHouse,
	/// <summary>
	/// CurrencyMidasTapHouse is 205, and this member jumps to 210.
	/// </summary>
	CurrencyPremiumFlyoff = 210,

	LootCurrencyPremium00 = 300,

	MusicTitle = 1000,
	MusicMap,
	MusicSpace,
	MusicMonkey,
}
