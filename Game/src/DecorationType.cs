/// <summary>
/// The festival art a FestivalDefinition holds one decoration for: crates, banners, popup and
/// screen parts, displays and outfits.
/// </summary>
public enum DecorationType
{
	Invalid = -1,
	AdvisorGachaBronze,
	AdvisorGachaSilver,
	AdvisorGachaGold,
	Banner,
	CrateBronze,
	CrateSilver,
	CrateGold,
	Currency,
	PopupFestivalCratesBanner,
	PopupFestivalCratesBottom,
	PopupFestivalCratesCooldown,
	PopupFestivalCratesTop,
	ScreenFortuneWheelBanner,
	ScreenRewardCratesBottom,
	ScreenRewardCratesIronSource,
	ScreenMenuTapjoy,
	DisplayConcluding,
	DisplayNewContent,
	DisplayPreview,
	Outfit,
	Product,
}
