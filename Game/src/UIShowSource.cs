/// <summary>
/// Names 360 int-backed constants, most labelled by a HUD, Popup, Screen, Toast or Widget prefix
/// followed by the control or element they refer to. No member sets an explicit value, so the
/// compiler numbers them from 0 upward in declaration order, ending at
/// WidgetTournamentRewardButtonClaim = 359. Blank lines between groups are only layout and add no
/// gaps to that sequence. Adding, removing or moving a member renumbers every member after it while
/// the names stay the same. Any integer form of these values kept outside the running program would
/// then point at a different member. The type holds no logic of its own.
/// </summary>
public enum UIShowSource
{
    /// <summary>
    /// Being first and given no value, Untracked is 0, so it is what default(UIShowSource), an
    /// unassigned field of this type or a new array element holds.
    /// </summary>
    Untracked,
    AndroidButtonMenu,
    DebugMenu,
    GameNotificaion,
    HUDBottomAdvisorSlot,
    HUDBottomAdvisorSwap,

    /// <summary>
    /// Numbering runs straight across the blank line: HUDBottomAdvisorSwap above is 5 and
    /// HUDBottomButtonQuests here is 6.
    /// </summary>
    HUDBottomButtonQuests,
    HUDBottomButtonShop,

    HUDBottomButtonTapjoy,
    HUDBottomButtonTravel,

    /// <summary>
    /// HUDTopButtonCurrencyPremium counts on from the bottom-bar group as 10, followed by
    /// HUDTopButtonCurrencySoft at 11 and HUDTopButtonMenu at 12.
    /// </summary>
    HUDTopButtonCurrencyPremium,
    HUDTopButtonCurrencySoft,

    HUDTopButtonMenu,
    InternalInterstitial,
    NavigateBackwards,

    PopupAdvisorGachaButtonCollection,
    PopupAdvisorGachaButtonFestival,
    PopupAdvisorGachaSaleButton,
    PopupAdvisorProductAvailableButton,

    PopupCloudSaveRestoreButtonCloud,
    PopupCloudSaveRestoreButtonLocal,

    PopupCrateKeysButtonIronSource,
    PopupCrateKeysButtonRewardCrates,
	
    /// <summary>
    /// The whitespace-only line above holds no member, so PopupCurrencyGoldEmpireButtonGoldEmpire
    /// follows PopupCrateKeysButtonRewardCrates (22) as 23.
    /// </summary>
    PopupCurrencyGoldEmpireButtonGoldEmpire,
    PopupCurrencyGoldEmpirePaletteSelectButtonGoldEmpire,

    PopupCurrencyPremiumButtonShop,
    PopupCurrencyPremiumSaleButton,

    /// <summary>
    /// PopupDailyGiftButtonCollect is 27; single-member groups like this one still take exactly one
    /// number in the sequence.
    /// </summary>
    PopupDailyGiftButtonCollect,

    PopupFacebookConnected,
    PopupFacebookConnecting,

    PopupFacebookInviteButtonCollect,
    PopupFacebookInviteButtonInvite,

    PopupGameSocialButtonSignOut,
    PopupGooglePlaySignOutButtonDecline,

    PopupLuckyEventButtonAccept,
    PopupLuckyEventButtonCurrencyPremium,

    PopupProfitBoostButtonActivate,

    /// <summary>
    /// PopupManager sits between popup-button members and takes 37 by position; moving it into
    /// another group would change its value and the values of every member between its old and new
    /// spots.
    /// </summary>
    PopupManager,

    PopupMidasTapButtonBuy,

    PopupNotEnoughCurrencyButtonExchange,
    PopupNotEnoughCurrencyButtonPremiumFree,
    PopupNotEnoughCurrencyButtonPremium,
    PopupNotEnoughCurrencyButtonProfitBoostBonus,

    PopupNotEnoughCrateKeyButtonCrateKey,
    PopupNotEnoughCrateKeyButtonIronSource,

    PopupNotificationsReminderButtonConfirm,
    PopupNotificationsReminderButtonDecline,

    PopupOfferWallRewardsButtonRewardVault,

    PopupPrestigeConfirmationButtonNoReset,
    PopupPrestigeConfirmationButtonReset,
    PopupPrestigeWarning,

    PopupProductCouponButton,

    PopupRateUsButtonFeedback,

    PopupRebuildButtonDecline,
    PopupRebuildButtonPurchase,

    PopupRewardButtonClaim,

    /// <summary>
    /// Tournament popup members run from 56 here to PopupTournamentUserNameButtonConfirm at 62.
    /// </summary>
    PopupTournamentLoginButtonFacebook,
    PopupTournamentLoginButtonGuest,
    PopupTournamentPrestigeConfirm,
    PopupTournamentStateButtonAdvisors,
    PopupTournamentStateButtonClaim,
    PopupTournamentStateButtonRewards,
    PopupTournamentUserNameButtonConfirm,

    PopupVideoIncentButtonClaim,
    PopupVideoVIPButtonClaim,

    ScreenAchievementsButtonStats,

    /// <summary>
    /// ScreebAdvisorCollectionButtonGetMore is 66; any reference or name lookup must use this exact
    /// spelling, and renaming it keeps the value 66 but changes what ToString returns and what
    /// Enum.Parse accepts.
    /// </summary>
    ScreebAdvisorCollectionButtonGetMore,

    ScreenAdvisorSelectionButtonGetMore,
    ScreenAdvisorSelectionButtonPreset,

    ScreenFacebookInboxButtonCrateKey,

    /// <summary>
    /// The six ScreenFestivalLauncher members are 70 to 75, and the three ScreenFestivalObjectives
    /// members after them are 76 to 78.
    /// </summary>
    ScreenFestivalLauncherButtonAdvisorGacha,
    ScreenFestivalLauncherButtonCurrencyFestival,
    ScreenFestivalLauncherButtonFestivalCrates,
    ScreenFestivalLauncherButtonObjectives,
    ScreenFestivalLauncherButtonProduct,
    ScreenFestivalLauncherButtonRewardCrates,

    ScreenFestivalObjectivesButtonCurrencyFestival,
    ScreenFestivalObjectivesButtonLauncher,
    ScreenFestivalObjectivesButtonWatch,

    ScreenFortuneWheelButtonCollect,
    ScreenFortuneWheelButtonWatch,

    ScreenGoldEmpireButtonCurrencyGoldEmpire,

    /// <summary>
    /// ScreenManager is 82, sitting between ScreenGoldEmpireButtonCurrencyGoldEmpire at 81 and the
    /// ScreenMenu group that runs 83 to 93.
    /// </summary>
    ScreenManager,

    ScreenMenuButtonAchievements,
    ScreenMenuButtonAdvisorGacha,
    ScreenMenuButtonFortuneWheel,
    ScreenMenuButtonGoldEmpire,
    ScreenMenuButtonPrestige,
    ScreenMenuButtonSettings,
    ScreenMenuButtonQuests,
    ScreenMenuButtonQuit,
    ScreenMenuButtonRewardCrates,
    ScreenMenuButtonShop,
    ScreenMenuButtonTapjoy,

    ScreenPrestigeButtonPrestige,

    ScreenQuestsButtonCollect,
    ScreenQuestsButtonCompleteNow,
    ScreenQuestsButtonRefresh,

    ScreenRewardCratesButtonCrateKey,
    ScreenRewardCratesButtonIronSource,
    /// <summary>
    /// ScreenRewardCratesButtonInvite reaches 100: ScreenQuestsButtonRefresh is 97, then the three
    /// reward-crate buttons take 98, 99 and 100.
    /// </summary>
    ScreenRewardCratesButtonInvite,

    ScreenSettingsButtonCloudLoad,
    ScreenSettingsButtonCloudSave,
    ScreenSettingsButtonFacebook,
    ScreenSettingsButtonFeedback,
    ScreenSettingsButtonQuit,

    /// <summary>
    /// ScreenShopButtonCurrencyPremium is 106; an int cast of any value outside 0 to 359 is still a
    /// legal UIShowSource but matches no name, and ToString then returns the number.
    /// </summary>
    ScreenShopButtonCurrencyPremium,
    ScreenShopButtonVIP,

    ScreenStatsButtonAchievements,

    ScreenTournamentLauncherButtonAdvisors,
    ScreenTournamentLauncherButtonEnroll,
    ScreenTournamentLauncherButtonRewards,

    ScreenTournamentLeaderboardButtonAdvisors,
    ScreenTournamentLeaderboardButtonRewards,

    ScreenTournamentRewardsButtonAdvisors,

    /// <summary>
    /// The Toast group starts here at 115 and runs to ToastVIPVideo at 141; Tutorial follows as
    /// 142.
    /// </summary>
    ToastAchievement,

    ToastAdvisorGacha,
    ToastAdvisorGachaSale,

    ToastAssetBundle,

    ToastCrossPromo,

    ToastCurrencyPremiumSubscriptionCollect,
    ToastCurrencyPremiumSubscriptionOffer,

    ToastDailyGift,

    ToastFestivalOffer,
    ToastFestivalReward,
    ToastFestivalTimer,

    ToastFortuneWheel,

    ToastGoldEmpire,

    ToastInbox,

    ToastLuckyEvent,

    ToastMidasTap,

    ToastPrestige,

    ToastProductCoupon,

    ToastProfitBoost,

    ToastQuest,
    ToastQuestsAvailable,

    ToastShopOffer,
    ToastShopPackStatus,
    ToastStarterPack,

    ToastTournamentTimer,

    ToastVIPStatus,
    ToastVIPVideo,

    Tutorial,

    UIBaseButtonGameSocial,
    UIBaseButtonFacebookConnect,
    UIBaseButtonFacebookInbox,
    UIBaseButtonFacebookRequest,

    /// <summary>
    /// UIManager is 147, after the four UIBase button members at 143 to 146.
    /// </summary>
    UIManager,

    WidgetAdvisorSlot,

    WidgetFestivalSubObjectiveButtonClaim,

    WidgetGoldEmpireFranchiseButtonPalette,
    WidgetGoldEmpireFranchiseButtonPurchase,
    WidgetGoldEmpireFranchiseButtonUpgrade,

    WidgetMapBuildingInfoButtonPalette,
    WidgetMapBuildingInfoButtonPurchase,
    WidgetMapBuildingInfoButtonUpgrade,

    WidgetMapSocket,

    /// <summary>
    /// Gacha spins and festival crates each take three values in the order Bronze, Silver, Gold:
    /// 157 to 159 and 160 to 162.
    /// </summary>
    WidgetProductAdvisorGachaSpinBronze,
    WidgetProductAdvisorGachaSpinSilver,
    WidgetProductAdvisorGachaSpinGold,

    WidgetProductFestivalCrateBronze,
    WidgetProductFestivalCrateSilver,
    WidgetProductFestivalCrateGold,

    /// <summary>
    /// The in-app product group starts here at 163; WidgetProductIAPOne to Eight follow as 164 to
    /// 171, and the Discount run, which begins at Three, takes 172 to 177.
    /// </summary>
    WidgetProductIAPCurrencyPremiumA,
    WidgetProductIAPOne,
    WidgetProductIAPTwo,
    WidgetProductIAPThree,
    WidgetProductIAPFour,
    WidgetProductIAPFive,
    WidgetProductIAPSix,
    WidgetProductIAPSeven,
    WidgetProductIAPEight,
    WidgetProductIAPDiscountThree,
    WidgetProductIAPDiscountFour,
    WidgetProductIAPDiscountFive,
    WidgetProductIAPDiscountSix,
    WidgetProductIAPDiscountSeven,
    WidgetProductIAPDiscountEight,
    /// <summary>
    /// Starter packs One to Nine each have four price letters A to D, giving 36 members numbered
    /// 178 to 213, so StarterPackNinePriceD is 213.
    /// </summary>
    WidgetProductIAPStarterPackOnePriceA,
    WidgetProductIAPStarterPackOnePriceB,
    WidgetProductIAPStarterPackOnePriceC,
    WidgetProductIAPStarterPackOnePriceD,
    WidgetProductIAPStarterPackTwoPriceA,
    WidgetProductIAPStarterPackTwoPriceB,
    WidgetProductIAPStarterPackTwoPriceC,
    WidgetProductIAPStarterPackTwoPriceD,
    WidgetProductIAPStarterPackThreePriceA,
    WidgetProductIAPStarterPackThreePriceB,
    WidgetProductIAPStarterPackThreePriceC,
    WidgetProductIAPStarterPackThreePriceD,
    WidgetProductIAPStarterPackFourPriceA,
    WidgetProductIAPStarterPackFourPriceB,
    WidgetProductIAPStarterPackFourPriceC,
    WidgetProductIAPStarterPackFourPriceD,
    WidgetProductIAPStarterPackFivePriceA,
    WidgetProductIAPStarterPackFivePriceB,
    WidgetProductIAPStarterPackFivePriceC,
    WidgetProductIAPStarterPackFivePriceD,
    WidgetProductIAPStarterPackSixPriceA,
    WidgetProductIAPStarterPackSixPriceB,
    WidgetProductIAPStarterPackSixPriceC,
    WidgetProductIAPStarterPackSixPriceD,
    WidgetProductIAPStarterPackSevenPriceA,
    WidgetProductIAPStarterPackSevenPriceB,
    WidgetProductIAPStarterPackSevenPriceC,
    WidgetProductIAPStarterPackSevenPriceD,
    WidgetProductIAPStarterPackEightPriceA,
    WidgetProductIAPStarterPackEightPriceB,
    WidgetProductIAPStarterPackEightPriceC,
    WidgetProductIAPStarterPackEightPriceD,
    WidgetProductIAPStarterPackNinePriceA,
    WidgetProductIAPStarterPackNinePriceB,
    WidgetProductIAPStarterPackNinePriceC,
    WidgetProductIAPStarterPackNinePriceD,
    /// <summary>
    /// The tier-zero block has price steps Zero to Five, each with letters A to I, giving 54
    /// members from 214 to 267; PriceOneA, for example, is 214 + 9 = 223.
    /// </summary>
    WidgetProductIAPPackTierZeroPriceZeroA,
    WidgetProductIAPPackTierZeroPriceZeroB,
    WidgetProductIAPPackTierZeroPriceZeroC,
    WidgetProductIAPPackTierZeroPriceZeroD,
    WidgetProductIAPPackTierZeroPriceZeroE,
    WidgetProductIAPPackTierZeroPriceZeroF,
    WidgetProductIAPPackTierZeroPriceZeroG,
    WidgetProductIAPPackTierZeroPriceZeroH,
    WidgetProductIAPPackTierZeroPriceZeroI,
    WidgetProductIAPPackTierZeroPriceOneA,
    WidgetProductIAPPackTierZeroPriceOneB,
    WidgetProductIAPPackTierZeroPriceOneC,
    WidgetProductIAPPackTierZeroPriceOneD,
    WidgetProductIAPPackTierZeroPriceOneE,
    WidgetProductIAPPackTierZeroPriceOneF,
    WidgetProductIAPPackTierZeroPriceOneG,
    WidgetProductIAPPackTierZeroPriceOneH,
    WidgetProductIAPPackTierZeroPriceOneI,
    WidgetProductIAPPackTierZeroPriceTwoA,
    WidgetProductIAPPackTierZeroPriceTwoB,
    WidgetProductIAPPackTierZeroPriceTwoC,
    WidgetProductIAPPackTierZeroPriceTwoD,
    WidgetProductIAPPackTierZeroPriceTwoE,
    WidgetProductIAPPackTierZeroPriceTwoF,
    WidgetProductIAPPackTierZeroPriceTwoG,
    WidgetProductIAPPackTierZeroPriceTwoH,
    WidgetProductIAPPackTierZeroPriceTwoI,
    WidgetProductIAPPackTierZeroPriceThreeA,
    WidgetProductIAPPackTierZeroPriceThreeB,
    WidgetProductIAPPackTierZeroPriceThreeC,
    WidgetProductIAPPackTierZeroPriceThreeD,
    WidgetProductIAPPackTierZeroPriceThreeE,
    WidgetProductIAPPackTierZeroPriceThreeF,
    WidgetProductIAPPackTierZeroPriceThreeG,
    WidgetProductIAPPackTierZeroPriceThreeH,
    WidgetProductIAPPackTierZeroPriceThreeI,
    WidgetProductIAPPackTierZeroPriceFourA,
    WidgetProductIAPPackTierZeroPriceFourB,
    WidgetProductIAPPackTierZeroPriceFourC,
    WidgetProductIAPPackTierZeroPriceFourD,
    WidgetProductIAPPackTierZeroPriceFourE,
    WidgetProductIAPPackTierZeroPriceFourF,
    WidgetProductIAPPackTierZeroPriceFourG,
    WidgetProductIAPPackTierZeroPriceFourH,
    WidgetProductIAPPackTierZeroPriceFourI,
    WidgetProductIAPPackTierZeroPriceFiveA,
    WidgetProductIAPPackTierZeroPriceFiveB,
    WidgetProductIAPPackTierZeroPriceFiveC,
    WidgetProductIAPPackTierZeroPriceFiveD,
    WidgetProductIAPPackTierZeroPriceFiveE,
    WidgetProductIAPPackTierZeroPriceFiveF,
    WidgetProductIAPPackTierZeroPriceFiveG,
    WidgetProductIAPPackTierZeroPriceFiveH,
    WidgetProductIAPPackTierZeroPriceFiveI,
    /// <summary>
    /// Tiers One to Six vary in length: One, Three, Four and Five run A to K (11 members), while
    /// Two and Six run A to L (12). TierOneA is 268 and TierSixL ends the block at 335.
    /// </summary>
    WidgetProductIAPPackTierOneA,
    WidgetProductIAPPackTierOneB,
    WidgetProductIAPPackTierOneC,
    WidgetProductIAPPackTierOneD,
    WidgetProductIAPPackTierOneE,
    WidgetProductIAPPackTierOneF,
    WidgetProductIAPPackTierOneG,
    WidgetProductIAPPackTierOneH,
    WidgetProductIAPPackTierOneI,
    WidgetProductIAPPackTierOneJ,
    WidgetProductIAPPackTierOneK,
    WidgetProductIAPPackTierTwoA,
    WidgetProductIAPPackTierTwoB,
    WidgetProductIAPPackTierTwoC,
    WidgetProductIAPPackTierTwoD,
    WidgetProductIAPPackTierTwoE,
    WidgetProductIAPPackTierTwoF,
    WidgetProductIAPPackTierTwoG,
    WidgetProductIAPPackTierTwoH,
    WidgetProductIAPPackTierTwoI,
    WidgetProductIAPPackTierTwoJ,
    WidgetProductIAPPackTierTwoK,
    WidgetProductIAPPackTierTwoL,
    WidgetProductIAPPackTierThreeA,
    WidgetProductIAPPackTierThreeB,
    WidgetProductIAPPackTierThreeC,
    WidgetProductIAPPackTierThreeD,
    WidgetProductIAPPackTierThreeE,
    WidgetProductIAPPackTierThreeF,
    WidgetProductIAPPackTierThreeG,
    WidgetProductIAPPackTierThreeH,
    WidgetProductIAPPackTierThreeI,
    WidgetProductIAPPackTierThreeJ,
    WidgetProductIAPPackTierThreeK,
    WidgetProductIAPPackTierFourA,
    WidgetProductIAPPackTierFourB,
    WidgetProductIAPPackTierFourC,
    WidgetProductIAPPackTierFourD,
    WidgetProductIAPPackTierFourE,
    WidgetProductIAPPackTierFourF,
    WidgetProductIAPPackTierFourG,
    WidgetProductIAPPackTierFourH,
    WidgetProductIAPPackTierFourI,
    WidgetProductIAPPackTierFourJ,
    WidgetProductIAPPackTierFourK,
    WidgetProductIAPPackTierFiveA,
    WidgetProductIAPPackTierFiveB,
    WidgetProductIAPPackTierFiveC,
    WidgetProductIAPPackTierFiveD,
    WidgetProductIAPPackTierFiveE,
    WidgetProductIAPPackTierFiveF,
    WidgetProductIAPPackTierFiveG,
    WidgetProductIAPPackTierFiveH,
    WidgetProductIAPPackTierFiveI,
    WidgetProductIAPPackTierFiveJ,
    WidgetProductIAPPackTierFiveK,
    WidgetProductIAPPackTierSixA,
    WidgetProductIAPPackTierSixB,
    WidgetProductIAPPackTierSixC,
    WidgetProductIAPPackTierSixD,
    WidgetProductIAPPackTierSixE,
    WidgetProductIAPPackTierSixF,
    WidgetProductIAPPackTierSixG,
    WidgetProductIAPPackTierSixH,
    WidgetProductIAPPackTierSixI,
    WidgetProductIAPPackTierSixJ,
    WidgetProductIAPPackTierSixK,
    WidgetProductIAPPackTierSixL,

    /// <summary>
    /// Player-resource, reward-crate and shop products continue the count at 336, with no gap after
    /// the IAP blocks.
    /// </summary>
    WidgetProductPlayerResourceGoldEmpireSoft,
    WidgetProductPlayerResourceGoldEmpirePremiumOne,
    WidgetProductPlayerResourceGoldEmpirePremiumTwo,

    WidgetProductRewardCrateBronze,
    WidgetProductRewardCrateSilver,
    WidgetProductRewardCrateGold,

    WidgetProductShopAdvisorOne,
    WidgetProductShopAdvisorTwo,
    WidgetProductShopAdvisorThree,
    WidgetProductShopAdvisorFour,
    WidgetProductShopAdvisorFive,
    WidgetProductShopAdvisorSix,

    /// <summary>
    /// Soft-currency shop products are 348 and 349 and income multipliers are 350 and 351, followed
    /// by MidasTap at 352 and Prestige at 353.
    /// </summary>
    WidgetProductShopCurrencySoftOne,
    WidgetProductShopCurrencySoftTwo,

    WidgetProductShopIncomeMultiplierOne,
    WidgetProductShopIncomeMultiplierTwo,

    WidgetProductShopMidasTap,

    WidgetProductShopPrestige,

    /// <summary>
    /// Scrollable widgets take 354 to 358 in declaration order.
    /// </summary>
    WidgetScrollableAdvisorCollection,

    WidgetScrollableFestivalObjectiveButtonAdvisor,
    WidgetScrollableFestivalObjectiveButtonClaim,

    WidgetScrollableGoldEmpireKingdomButtonAdvisor,
    WidgetScrollableGoldEmpireKingdomButtonClaim,

    /// <summary>
    /// This last member has the value 359; the trailing comma is legal C# and lets a new member be
    /// appended here without renumbering any existing one.
    /// </summary>
    WidgetTournamentRewardButtonClaim,
}
