/// <summary>
/// Static lookup from each enum value to a fixed text label. The labels are written out as
/// literals, so renaming an enum member leaves its label unchanged, while editing a label string
/// changes the text every consumer sees for that value. Every table is a readonly field holding a
/// mutable Dictionary, so setup can add entries after the static initializers have run.
/// </summary>
public static class EnumCache
{
    /// <summary>
    /// Keys are unique per table. A repeated key in any collection initializer here throws while
    /// the class is being initialized, and then every table in this class is unreachable, not just
    /// the one with the repeat.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<AdvisorRarity, string> ADVISOR_RARITY = new System.Collections.Generic.Dictionary<AdvisorRarity, string>()
    {
        { AdvisorRarity.OneStar, "OneStar" },
        { AdvisorRarity.TwoStar, "TwoStar" },
        { AdvisorRarity.ThreeStar, "ThreeStar" },
        { AdvisorRarity.FourStar, "FourStar" },
        { AdvisorRarity.FiveStar, "FiveStar" },
    };

    /// <summary>
    /// A value with no entry here has no label until setup pads the table. Before that, indexing
    /// this table with such a value throws KeyNotFoundException.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<AdvisorSource, string> ADVISOR_SOURCE = new System.Collections.Generic.Dictionary<AdvisorSource, string>()
    {
        { AdvisorSource.Invalid, "Invalid" },
        { AdvisorSource.Debug, "Debug" },
        { AdvisorSource.Festival, "Festival" },
        { AdvisorSource.GachaBronze, "GachaBronze" },
        { AdvisorSource.GachaSilver, "GachaSilver" },
        { AdvisorSource.GachaGold, "GachaGold" },
        { AdvisorSource.GoldEmpire, "GoldEmpire" },
        { AdvisorSource.Pack, "Pack" },
        { AdvisorSource.Shop, "Shop" },
        { AdvisorSource.Tournament, "Tournament" },
        { AdvisorSource.Tutorial, "Tutorial" },
    };

    /// <summary>
    /// The festival values come in pairs: a plain one and a Gacha one. A festival added to the game
    /// needs both entries here, and usually matching ones in ASSET_BUNDLE_TYPE, FESTIVAL_TYPE and
    /// PLAYER_RESOURCE_TYPE, to get its real name instead of the padded placeholder.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<AdvisorUnlockType, string> ADVISOR_UNLOCK_TYPE = new System.Collections.Generic.Dictionary<AdvisorUnlockType, string>()
    {
        { AdvisorUnlockType.Invalid, "Invalid" },
        { AdvisorUnlockType.Gacha, "Gacha" },
        { AdvisorUnlockType.GoldEmpire, "GoldEmpire" },
        { AdvisorUnlockType.Tournament, "Tournament" },
        { AdvisorUnlockType.Tutorial, "Tutorial" },
        { AdvisorUnlockType.FestivalCapitalistHill, "FestivalCapitalistHill" },
        { AdvisorUnlockType.FestivalCapitalistHillGacha, "FestivalCapitalistHillGacha" },
        { AdvisorUnlockType.FestivalChristmas, "FestivalChristmas" },
        { AdvisorUnlockType.FestivalChristmasGacha, "FestivalChristmasGacha" },
        { AdvisorUnlockType.FestivalEaster, "FestivalEaster" },
        { AdvisorUnlockType.FestivalEasterGacha, "FestivalEasterGacha" },
        { AdvisorUnlockType.FestivalFathersDay, "FestivalFathersDay" },
        { AdvisorUnlockType.FestivalFathersDayGacha, "FestivalFathersDayGacha" },
        { AdvisorUnlockType.FestivalHalloween, "FestivalHalloween" },
        { AdvisorUnlockType.FestivalHalloweenGacha, "FestivalHalloweenGacha" },
        { AdvisorUnlockType.FestivalMotoCity, "FestivalMotoCity" },
        { AdvisorUnlockType.FestivalMotoCityGacha, "FestivalMotoCityGacha" },
        { AdvisorUnlockType.FestivalSpring, "FestivalSpring" },
        { AdvisorUnlockType.FestivalSpringGacha, "FestivalSpringGacha" },
        { AdvisorUnlockType.FestivalStPatricks, "FestivalStPatricks" },
        { AdvisorUnlockType.FestivalStPatricksGacha, "FestivalStPatricksGacha" },
        { AdvisorUnlockType.FestivalSummer, "FestivalSummer" },
        { AdvisorUnlockType.FestivalSummerGacha, "FestivalSummerGacha" },
        { AdvisorUnlockType.FestivalSuperBowl, "FestivalSuperBowl" },
        { AdvisorUnlockType.FestivalSuperBowlGacha, "FestivalSuperBowlGacha" },
        { AdvisorUnlockType.FestivalThanksgiving, "FestivalThanksgiving" },
        { AdvisorUnlockType.FestivalThanksgivingGacha, "FestivalThanksgivingGacha" },
        { AdvisorUnlockType.FestivalValentines, "FestivalValentines" },
        { AdvisorUnlockType.FestivalValentinesGacha, "FestivalValentinesGacha" },
    };

    /// <summary>
    /// The labels copy the enum names, including the underscores, so text built from them keeps the
    /// same form as the members.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<AspectRatio, string> ASPECT_RATIO = new System.Collections.Generic.Dictionary<AspectRatio, string>()
    {
        { AspectRatio.Ratio_3_4, "Ratio_3_4" },
        { AspectRatio.Ratio_9_16, "Ratio_9_16" },
        { AspectRatio.Ratio_9_18, "Ratio_9_18" },
    };

    /// <summary>
    /// Fourteen entries: Invalid, the twelve festivals written as "Festival" plus the name, and
    /// Tournaments. Each festival label here is the same text as the plain, non-Gacha festival
    /// entry in ADVISOR_UNLOCK_TYPE; for example, "FestivalHalloween" appears in both, so text from
    /// either table compares equal for the same festival. Tournaments is plural here.
    /// ADVISOR_SOURCE, ADVISOR_UNLOCK_TYPE, PLAYER_RESOURCE_SOURCE and REWARD_SOURCE all use
    /// "Tournament", so an exact string match between this label and theirs fails.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<AssetBundleType, string> ASSET_BUNDLE_TYPE = new System.Collections.Generic.Dictionary<AssetBundleType, string>()
    {
        { AssetBundleType.Invalid, "Invalid" },
        { AssetBundleType.FestivalCapitalistHill, "FestivalCapitalistHill" },
        { AssetBundleType.FestivalChristmas, "FestivalChristmas" },
        { AssetBundleType.FestivalEaster, "FestivalEaster" },
        { AssetBundleType.FestivalFathersDay, "FestivalFathersDay" },
        { AssetBundleType.FestivalHalloween, "FestivalHalloween" },
        { AssetBundleType.FestivalMotoCity, "FestivalMotoCity" },
        { AssetBundleType.FestivalSpring, "FestivalSpring" },
        { AssetBundleType.FestivalStPatricks, "FestivalStPatricks" },
        { AssetBundleType.FestivalSummer, "FestivalSummer" },
        { AssetBundleType.FestivalSuperBowl, "FestivalSuperBowl" },
        { AssetBundleType.FestivalThanksgiving, "FestivalThanksgiving" },
        { AssetBundleType.FestivalValentines, "FestivalValentines" },
        { AssetBundleType.Tournaments, "Tournaments" },
    };

    /// <summary>
    /// This table has a single entry, so any other BannerAdVariant value gets only the placeholder
    /// that setup supplies.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<BannerAdVariant, string> BANNER_AD_VARIANT = new System.Collections.Generic.Dictionary<BannerAdVariant, string>()
    {
        { BannerAdVariant.IAP, "IAP" },
    };

    /// <summary>
    /// Three entries. Invalid is listed on purpose so that even the fallback value has a real label
    /// rather than the placeholder.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<BuildingType, string> BUILDING_TYPE = new System.Collections.Generic.Dictionary<BuildingType, string>()
    {
        { BuildingType.Invalid, "Invalid" },
        { BuildingType.Franchise, "Franchise" },
        { BuildingType.House, "House" },
    };

    /// <summary>
    /// Five entries. "IAP" here is the same text as the IAP labels in BANNER_AD_VARIANT,
    /// FEATURE_INFO_TYPE, PLAYER_RESOURCE_SOURCE and PRODUCT_SOURCE. "Debug" likewise matches
    /// ADVISOR_SOURCE, INTERSTITIAL_PLACEMENT and PLAYER_RESOURCE_SOURCE. Each table is keyed by
    /// its own enum type, so a lookup with the wrong enum does not compile. Once a label has become
    /// a plain string, though, nothing in it records which table produced it.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<CouponSource, string> COUPON_SOURCE = new System.Collections.Generic.Dictionary<CouponSource, string>()
    {
        { CouponSource.Invalid, "Invalid" },
        { CouponSource.Advisor, "Advisor" },
        { CouponSource.Debug, "Debug" },
        { CouponSource.IAP, "IAP" },
        { CouponSource.RewardCrate, "RewardCrate" },
    };

    /// <summary>
    /// Three entries. "BOGO" keeps the member's capitals exactly. The keys are enum values, so case
    /// plays no part in the lookup itself. Any code that later compares the returned text with
    /// ordinary string equality is case-sensitive, though: "Bogo" or "bogo" would not equal "BOGO".
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<CouponType, string> COUPON_TYPE = new System.Collections.Generic.Dictionary<CouponType, string>()
    {
        { CouponType.Invalid, "Invalid" },
        { CouponType.BOGO, "BOGO" },
        { CouponType.Discount, "Discount" },
    };

    /// <summary>
    /// Two of these labels name third-party ad and offer services. They are plain strings, so
    /// renaming the members does not change the labels.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<DecorationType, string> DECORATION_TYPE = new System.Collections.Generic.Dictionary<DecorationType, string>()
    {
        { DecorationType.Invalid, "Invalid" },
        { DecorationType.AdvisorGachaBronze, "AdvisorGachaBronze" },
        { DecorationType.AdvisorGachaSilver, "AdvisorGachaSilver" },
        { DecorationType.AdvisorGachaGold, "AdvisorGachaGold" },
        { DecorationType.Banner, "Banner" },
        { DecorationType.CrateBronze, "CrateBronze" },
        { DecorationType.CrateSilver, "CrateSilver" },
        { DecorationType.CrateGold, "CrateGold" },
        { DecorationType.Currency, "Currency" },
        { DecorationType.PopupFestivalCratesBanner, "PopupFestivalCratesBanner" },
        { DecorationType.PopupFestivalCratesBottom, "PopupFestivalCratesBottom" },
        { DecorationType.PopupFestivalCratesCooldown, "PopupFestivalCratesCooldown" },
        { DecorationType.PopupFestivalCratesTop, "PopupFestivalCratesTop" },
        { DecorationType.ScreenFortuneWheelBanner, "ScreenFortuneWheelBanner" },
        { DecorationType.ScreenRewardCratesBottom, "ScreenRewardCratesBottom" },
        { DecorationType.ScreenRewardCratesIronSource, "ScreenRewardCratesIronSource" },
        { DecorationType.ScreenMenuTapjoy, "ScreenMenuTapjoy" },
        { DecorationType.DisplayConcluding, "DisplayConcluding" },
        { DecorationType.DisplayNewContent, "DisplayNewContent" },
        { DecorationType.DisplayPreview, "DisplayPreview" },
        { DecorationType.Outfit, "Outfit" },
        { DecorationType.Product, "Product" },
    };

    /// <summary>
    /// Seven entries. FeatureInfoType.AdvisorPassiveBonus is labelled "AdvisorPassiveBonus" here,
    /// while the PerkType member of the same name gets "AdvisorPassivePotency" in PERK_TYPE. Two
    /// enums with the same member name therefore do not always share text. A label taken from one
    /// of these tables should not be searched for in the other. "GoldEmpire" and "IAP" here are
    /// also labels in several other tables.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<FeatureInfoType, string> FEATURE_INFO_TYPE = new System.Collections.Generic.Dictionary<FeatureInfoType, string>()
    {
        { FeatureInfoType.Invalid, "Invalid" },
        { FeatureInfoType.AdvisorSelection, "AdvisorSelection" },
        { FeatureInfoType.AdvisorPassiveBonus, "AdvisorPassiveBonus" },
        { FeatureInfoType.AdvisorVerbose, "AdvisorVerbose" },
        { FeatureInfoType.Prestige, "Prestige" },
        { FeatureInfoType.IAP, "IAP" },
        { FeatureInfoType.GoldEmpire, "GoldEmpire" },
    };

    /// <summary>
    /// Five entries: Invalid, Active, Preview, Scoring and Concluding. Dictionary does not promise
    /// to enumerate in the order entries were added. Code that needs these states as a sequence
    /// should keep that sequence itself rather than walk this table. "Preview" and "Concluding"
    /// also occur inside the longer DECORATION_TYPE labels DisplayPreview and DisplayConcluding,
    /// but those are different strings and never compare equal to these.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<FeatureState, string> FEATURE_STATE = new System.Collections.Generic.Dictionary<FeatureState, string>()
    {
        { FeatureState.Invalid, "Invalid" },
        { FeatureState.Active, "Active" },
        { FeatureState.Preview, "Preview" },
        { FeatureState.Scoring, "Scoring" },
        { FeatureState.Concluding, "Concluding" },
    };

    /// <summary>
    /// Nested enum keys (Type.Delta) are labelled by their short member name only. Two tables for
    /// different nested Variant enums can therefore hand out the same text, such as "Invalid" or
    /// "Default".
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<FestivalProductProgression.Delta, string> FESTIVAL_PRODUCT_PROGRESSION_DELTA = new System.Collections.Generic.Dictionary<FestivalProductProgression.Delta, string>()
    {
        { FestivalProductProgression.Delta.Demotion, "Demotion" },
        { FestivalProductProgression.Delta.Initial, "Initial" },
        { FestivalProductProgression.Delta.Promotion, "Promotion" },
    };

    /// <summary>
    /// Festival labels here have no "Festival" prefix, unlike ADVISOR_UNLOCK_TYPE and
    /// ASSET_BUNDLE_TYPE, where the same festival appears as "Festival" + name. Keep both forms in
    /// step when adding a festival.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<FestivalType, string> FESTIVAL_TYPE = new System.Collections.Generic.Dictionary<FestivalType, string>()
    {
        { FestivalType.Invalid, "Invalid" },
        { FestivalType.CapitalistHill, "CapitalistHill" },
        { FestivalType.Christmas, "Christmas" },
        { FestivalType.Easter, "Easter" },
        { FestivalType.FathersDay, "FathersDay" },
        { FestivalType.Halloween, "Halloween" },
        { FestivalType.MotoCity, "MotoCity" },
        { FestivalType.Spring, "Spring" },
        { FestivalType.StPatricks, "StPatricks" },
        { FestivalType.Summer, "Summer" },
        { FestivalType.SuperBowl, "SuperBowl" },
        { FestivalType.Thanksgiving, "Thanksgiving" },
        { FestivalType.Valentines, "Valentines" },
    };

    /// <summary>
    /// Seven entries: Invalid plus six categories. The six category names reappear as suffixes of
    /// the STATISTICS_TYPE labels UpgradedFood, UpgradedShopping, UpgradedEntertainment,
    /// UpgradedIndustrial, UpgradedPublic and UpgradedCommerce. For example, "Upgraded" + "Food"
    /// gives "UpgradedFood", which equals the statistic label. A new category keeps that match only
    /// if a statistic line with the same suffix is added there too.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<FranchiseCategory, string> FRANCHISE_CATEGORY = new System.Collections.Generic.Dictionary<FranchiseCategory, string>()
    {
        { FranchiseCategory.Invalid, "Invalid" },
        { FranchiseCategory.Food, "Food" },
        { FranchiseCategory.Shopping, "Shopping" },
        { FranchiseCategory.Entertainment, "Entertainment" },
        { FranchiseCategory.Industrial, "Industrial" },
        { FranchiseCategory.Public, "Public" },
        { FranchiseCategory.Commerce, "Commerce" },
    };

    /// <summary>
    /// A long list of per-building labels. Every new FranchiseType member needs a line here, or it
    /// is logged with the padded placeholder.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<FranchiseType, string> FRANCHISE_TYPE = new System.Collections.Generic.Dictionary<FranchiseType, string>()
    {
        { FranchiseType.Invalid, "Invalid" },
        { FranchiseType.FireworkFoundry, "FireworkFoundry" },
        { FranchiseType.PaydayPawn, "PaydayPawn" },
        { FranchiseType.SlurpeeMart, "SlurpeeMart" },
        { FranchiseType.ArchBurger, "ArchBurger" },
        { FranchiseType.BassetHoundBuses, "BassetHoundBuses" },
        { FranchiseType.MotoCityStadium, "MotoCityStadium" },
        { FranchiseType.AutoPartOutlet, "AutoPartOutlet" },
        { FranchiseType.SodaworksShop, "SodaworksShop" },
        { FranchiseType.CoffeeBeanBistro, "CoffeeBeanBistro" },
        { FranchiseType.MuseumOfRiches, "MuseumOfRiches" },
        { FranchiseType.NationalSpySupply, "NationalSpySupply" },
        { FranchiseType.KickbackBank, "KickbackBank" },
        { FranchiseType.CashCouture, "CashCouture" },
        { FranchiseType.MillionaireMovies, "MillionaireMovies" },
        { FranchiseType.TimelessDiamonds, "TimelessDiamonds" },
        { FranchiseType.PlanetMoneywood, "PlanetMoneywood" },
        { FranchiseType.ToylandTreasury, "ToylandTreasury" },
        { FranchiseType.PrizePaidArcade, "PrizePaidArcade" },
        { FranchiseType.TapTempura, "TapTempura" },
        { FranchiseType.NASTAPExchange, "NASTAPExchange" },
        { FranchiseType.VolcanoVault, "VolcanoVault" },
        { FranchiseType.TycoonTowers, "TycoonTowers" },
        { FranchiseType.TriassicPark, "TriassicPark" },
        { FranchiseType.LavaLabsEnergy, "LavaLabsEnergy" },
        { FranchiseType.RayGunEmporium, "RayGunEmporium" },
        { FranchiseType.DroidDepot, "DroidDepot" },
        { FranchiseType.GalaxyNewsNetwork, "GalaxyNewsNetwork" },
        { FranchiseType.Area52Labs, "Area52Labs" },
        { FranchiseType.MilkyWayMine, "MilkyWayMine" },
        { FranchiseType.SpaceJamCafe, "SpaceJamCafe" },
        { FranchiseType.Moonwalkers, "Moonwalkers" },
        { FranchiseType.MoonRockMarket, "MoonRockMarket" },
        { FranchiseType.BlackHoleBank, "BlackHoleBank" },
        { FranchiseType.PlutoniumPizza, "PlutoniumPizza" },
        { FranchiseType.KorbenCabs, "KorbenCabs" },
        { FranchiseType.GalacticGateway, "GalacticGateway" },
        { FranchiseType.DeepSeaSandwiches, "DeepSeaSandwiches" },
        { FranchiseType.UnderwaterLoans, "UnderwaterLoans" },
        { FranchiseType.ShipwreckFunpark, "ShipwreckFunpark" },
        { FranchiseType.FishOilFracking, "FishOilFracking" },
        { FranchiseType.WarpSpeedWeddings, "WarpSpeedWeddings" },
        { FranchiseType.MultiverseMagic, "MultiverseMagic" },
        { FranchiseType.BlackjackBeyond, "BlackjackBeyond" },
        { FranchiseType.SteakSpace, "SteakSpace" },
        { FranchiseType.SuperStarSolar, "SuperStarSolar" },
        { FranchiseType.EZMoneyHedgeFund, "EZMoneyHedgeFund" },
        { FranchiseType.HatchmartSupercenter, "HatchmartSupercenter" },
        { FranchiseType.EventHorizonFuels, "EventHorizonFuels" },
        { FranchiseType.BananaHammocks, "BananaHammocks" },
        { FranchiseType.NanasPrimeEats, "NanasPrimeEats" },
        { FranchiseType.PrimatePrimary, "PrimatePrimary" },
        { FranchiseType.HungryHoard, "HungryHoard" },
        { FranchiseType.BananaORama, "BananaORama" },
        { FranchiseType.TarPitTires, "TarPitTires" },
        { FranchiseType.BarrelBoutique, "BarrelBoutique" },
        { FranchiseType.CopaBanana, "CopaBanana" },
        { FranchiseType.AlabananaUniversity, "AlabananaUniversity" },
        { FranchiseType.MonkeyMint, "MonkeyMint" },
        { FranchiseType.CircusBananimus, "CircusBananimus" },
        { FranchiseType.InfernoForge, "InfernoForge" },
        { FranchiseType.MonkeyMarket, "MonkeyMarket" },
        { FranchiseType.CandyConfections, "CandyConfections" },
        { FranchiseType.DamselDungeon, "DamselDungeon" },
        { FranchiseType.AbracadabraAlchemy, "AbracadabraAlchemy" },
        { FranchiseType.MajesticMelodrama, "MajesticMelodrama" },
        { FranchiseType.MonkeyWrenchWorks, "MonkeyWrenchWorks" },
        { FranchiseType.CavalierCuts, "CavalierCuts" },
        { FranchiseType.ApeXShipping, "ApeXShipping" },
        { FranchiseType.FancifulBananciful, "FancifulBananciful" },
        { FranchiseType.MonkeyhattanProject, "MonkeyhattanProject" },
        { FranchiseType.BANANASDAQ, "BANANASDAQ" },
        { FranchiseType.ChimpDales, "ChimpDales" },
    };

    /// <summary>
    /// There is no Invalid entry in this table, so whatever the enum's default value is gets its
    /// label only if it is one of the listed members or is padded by setup.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<InterstitialPlacement, string> INTERSTITIAL_PLACEMENT = new System.Collections.Generic.Dictionary<InterstitialPlacement, string>()
    {
        { InterstitialPlacement.AdvisorSwap, "AdvisorSwap" },
        { InterstitialPlacement.BuyHouse, "BuyHouse" },
        { InterstitialPlacement.Debug, "Debug" },
        { InterstitialPlacement.GameStart, "GameStart" },
        { InterstitialPlacement.GameQuit, "GameQuit" },
        { InterstitialPlacement.Idle, "Idle" },
        { InterstitialPlacement.LuckyEventAdDeclined, "LuckyEventAdDeclined" },
        { InterstitialPlacement.LuckyEventLumpSum, "LuckyEventLumpSum" },
        { InterstitialPlacement.LuckyEventTimer, "LuckyEventTimer" },
        { InterstitialPlacement.PopupAdvisorGachaDismiss, "PopupAdvisorGachaDismiss" },
        { InterstitialPlacement.PopupConfirmationPremiumDismiss, "PopupConfirmationPremiumDismiss" },
        { InterstitialPlacement.PopupNotEnoughCurrencyDismiss, "PopupNotEnoughCurrencyDismiss" },
        { InterstitialPlacement.PopupProfitBoostDismiss, "PopupProfitBoostDismiss" },
        { InterstitialPlacement.PopupRebuildDismiss, "PopupRebuildDismiss" },
        { InterstitialPlacement.ScreenMapShow, "ScreenMapShow" },
        { InterstitialPlacement.ToastHouse, "ToastHouse" },
        { InterstitialPlacement.ToastLuckyEvent, "ToastLuckyEvent" },
    };

    /// <summary>
    /// This table mixes playable areas with non-area values such as RocketToSpace, PortalToJungle
    /// and ComingSoon. All of them get ordinary labels.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<KingdomType, string> KINGDOM_TYPE = new System.Collections.Generic.Dictionary<KingdomType, string>()
    {
        { KingdomType.Invalid, "Invalid" },
        { KingdomType.DustValley, "DustValley" },
        { KingdomType.MotoCity, "MotoCity" },
        { KingdomType.CapitalistHill, "CapitalistHill" },
        { KingdomType.MoneyWood, "MoneyWood" },
        { KingdomType.Tapan, "Tapan" },
        { KingdomType.TycoonIsland, "TycoonIsland" },
        { KingdomType.SkyForceOne, "SkyForceOne" },
        { KingdomType.Moonwaukee, "Moonwaukee" },
        { KingdomType.Marstropolis, "Marstropolis" },
        { KingdomType.PortEuropa, "PortEuropa" },
        { KingdomType.SpaceVegas, "SpaceVegas" },
        { KingdomType.HomeworldZeta, "HomeworldZeta" },
        { KingdomType.RioDeBonobo, "RioDeBonobo" },
        { KingdomType.Bananarock, "Bananarock" },
        { KingdomType.Apelantis, "Apelantis" },
        { KingdomType.Bananalot, "Bananalot" },
        { KingdomType.Gorillondon, "Gorillondon" },
        { KingdomType.Chimpopolis, "Chimpopolis" },
        { KingdomType.RocketToSpace, "RocketToSpace" },
        { KingdomType.PortalToJungle, "PortalToJungle" },
        { KingdomType.ComingSoon, "ComingSoon" },
    };

    /// <summary>
    /// This is the current label set for LineageType. The same keys map to other text in
    /// DEPRECATED_LINEAGE_TYPE below.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<LineageType, string> LINEAGE_TYPE = new System.Collections.Generic.Dictionary<LineageType, string>()
    {
        { LineageType.Invalid, "Invalid" },
        { LineageType.Earth, "Earth" },
        { LineageType.Space, "Space" },
        { LineageType.Jungle, "Jungle" },
    };

    /// <summary>
    /// Same keys as LINEAGE_TYPE, but with the older labels: Earth is "LineageTypeA", Space is
    /// "LineageTypeB", Jungle is "LineageTypeC" and Invalid is "LineageTypeInvalid". Keep these
    /// strings unchanged so that text written with them can still be matched. A new LineageType
    /// member needs an entry in both tables.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<LineageType, string> DEPRECATED_LINEAGE_TYPE = new System.Collections.Generic.Dictionary<LineageType, string>()
    {
        { LineageType.Invalid, "LineageTypeInvalid" },
        { LineageType.Earth, "LineageTypeA" },
        { LineageType.Space, "LineageTypeB" },
        { LineageType.Jungle, "LineageTypeC" },
    };

    /// <summary>
    /// Here the neutral value is None rather than Invalid, so None is a real, labelled choice.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<LuckyEventDoubling, string> LUCKY_EVENT_DOUBLING = new System.Collections.Generic.Dictionary<LuckyEventDoubling, string>()
    {
        { LuckyEventDoubling.None, "None" },
        { LuckyEventDoubling.CurrencyPremium, "CurrencyPremium" },
        { LuckyEventDoubling.IncentVideo, "IncentVideo" },
    };

    /// <summary>
    /// Twelve entries. Seven labels are the same text as PLAYER_RESOURCE_TYPE labels:
    /// CurrencyPremium, TokenPrestige, TokenGachaBronze, TokenGachaSilver, TokenGachaGold,
    /// TokenProfitBoost and TokenProductCurrencySoft. CurrencySoft has no match, because the
    /// resource table lists only the lettered CurrencySoftA, CurrencySoftB and CurrencySoftC.
    /// MaturationIncome, TapIncome and TapCrit have no resource label of the same text. TapIncome
    /// does equal a PERK_TYPE label.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<LuckyEventType, string> LUCKY_EVENT_TYPE = new System.Collections.Generic.Dictionary<LuckyEventType, string>()
    {
        { LuckyEventType.Invalid, "Invalid" },
        { LuckyEventType.CurrencySoft, "CurrencySoft" },
        { LuckyEventType.CurrencyPremium, "CurrencyPremium" },
        { LuckyEventType.MaturationIncome, "MaturationIncome" },
        { LuckyEventType.TapIncome, "TapIncome" },
        { LuckyEventType.TapCrit, "TapCrit" },
        { LuckyEventType.TokenPrestige, "TokenPrestige" },
        { LuckyEventType.TokenGachaBronze, "TokenGachaBronze" },
        { LuckyEventType.TokenGachaSilver, "TokenGachaSilver" },
        { LuckyEventType.TokenGachaGold, "TokenGachaGold" },
        { LuckyEventType.TokenProfitBoost, "TokenProfitBoost" },
        { LuckyEventType.TokenProductCurrencySoft, "TokenProductCurrencySoft" },
    };

    /// <summary>
    /// The PlayerLapsed values run 00 through 14 with two-digit padding in both the member and the
    /// label. That keeps the labels sorting in numeric order as text, for example "PlayerLapsed02"
    /// before "PlayerLapsed10".
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<NotificationType, string> NOTIFICATION_TYPE = new System.Collections.Generic.Dictionary<NotificationType, string>()
    {
        { NotificationType.Invalid, "Invalid" },
        { NotificationType.PlayerLapsed00, "PlayerLapsed00" },
        { NotificationType.PlayerLapsed01, "PlayerLapsed01" },
        { NotificationType.PlayerLapsed02, "PlayerLapsed02" },
        { NotificationType.PlayerLapsed03, "PlayerLapsed03" },
        { NotificationType.PlayerLapsed04, "PlayerLapsed04" },
        { NotificationType.PlayerLapsed05, "PlayerLapsed05" },
        { NotificationType.PlayerLapsed06, "PlayerLapsed06" },
        { NotificationType.PlayerLapsed07, "PlayerLapsed07" },
        { NotificationType.PlayerLapsed08, "PlayerLapsed08" },
        { NotificationType.PlayerLapsed09, "PlayerLapsed09" },
        { NotificationType.PlayerLapsed10, "PlayerLapsed10" },
        { NotificationType.PlayerLapsed11, "PlayerLapsed11" },
        { NotificationType.PlayerLapsed12, "PlayerLapsed12" },
        { NotificationType.PlayerLapsed13, "PlayerLapsed13" },
        { NotificationType.PlayerLapsed14, "PlayerLapsed14" },
        { NotificationType.AvailableHouse, "AvailableHouse" },
        { NotificationType.AvailableAdvisor, "AvailableAdvisor" },
        { NotificationType.AvailableFortuneWheel, "AvailableFortuneWheel" },
        { NotificationType.AvailableFranchise, "AvailableFranchise" },
        { NotificationType.AvailableMilestone, "AvailableMilestone" },
        { NotificationType.AvailablePrestige, "AvailablePrestige" },
        { NotificationType.AvailableProfitBoost, "AvailableProfitBoost" },
        { NotificationType.CurrencyPremiumSubscriptionReady, "CurrencyPremiumSubscriptionReady" },
        { NotificationType.CurrencyPremiumSubscriptionExpired, "CurrencyPremiumSubscriptionExpired" },
        { NotificationType.CurrencyPremiumSubscriptionExpiringA, "CurrencyPremiumSubscriptionExpiringA" },
        { NotificationType.CurrencyPremiumSubscriptionExpiringB, "CurrencyPremiumSubscriptionExpiringB" },
        { NotificationType.ExpiringCurrencyPremiumSale, "ExpiringCurrencyPremiumSale" },
        { NotificationType.ExpiringProfitBoost, "ExpiringProfitBoost" },
        { NotificationType.FestivalActiveA, "FestivalActiveA" },
        { NotificationType.FestivalActiveB, "FestivalActiveB" },
        { NotificationType.FestivalActiveC, "FestivalActiveC" },
        { NotificationType.FestivalActiveD, "FestivalActiveD" },
        { NotificationType.FestivalConcludingA, "FestivalConcludingA" },
        { NotificationType.FestivalConcludingB, "FestivalConcludingB" },
        { NotificationType.FestivalProductAvailable, "FestivalProductAvailable" },
        { NotificationType.FestivalProductExpiring, "FestivalProductExpiring" },
        { NotificationType.InefficientAdvisors, "InefficientAdvisors" },
        { NotificationType.LeftWithoutAchievement, "LeftWithoutAchievement" },
        { NotificationType.LeftWithoutAdvisorPurchase, "LeftWithoutAdvisorPurchase" },
        { NotificationType.LeftWithoutFranchise, "LeftWithoutFranchise" },
        { NotificationType.LeftWithoutHouse, "LeftWithoutHouse" },
        { NotificationType.LeftWithoutLuckyEvent, "LeftWithoutLuckyEvent" },
        { NotificationType.LeftWithoutMilestone, "LeftWithoutMilestone" },
        { NotificationType.LeftWithoutOfferWallRewards, "LeftWithoutOfferWallRewards" },
        { NotificationType.LeftWithoutPerks, "LeftWithoutPerks" },
        { NotificationType.LeftWithoutPrestige, "LeftWithoutPrestige" },
        { NotificationType.LeftWithoutProfitBoost, "LeftWithoutProfitBoost" },
        { NotificationType.OfflineLuckyEvent, "OfflineLuckyEvent" },
        { NotificationType.ProductCouponExpiringA, "ProductCouponExpiringA" },
        { NotificationType.ProductCouponExpiringB, "ProductCouponExpiringB" },
        { NotificationType.TournamentActive, "TournamentActive" },
        { NotificationType.TournamentConcludingA, "TournamentConcludingA" },
        { NotificationType.TournamentConcludingB, "TournamentConcludingB" },
        { NotificationType.TournamentConcludingC, "TournamentConcludingC" },
        { NotificationType.VIPExpired, "VIPExpired" },
        { NotificationType.VIPExpiring, "VIPExpiring" },
    };

    /// <summary>
    /// Two entries, Default and Scientific, with no Invalid. Like PRODUCT_IAP_SUBSCRIPTION_VARIANT
    /// it holds two keys; only BANNER_AD_VARIANT has fewer. "Default" is the same text as labels in
    /// PALETTE_TYPE, POPUP_OFFLINE_INCOME_VARIANT and POPUP_STARTER_PACK_VARIANT, so the word alone
    /// does not say which setting it came from.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<NumberFormat, string> NUMBER_FORMAT = new System.Collections.Generic.Dictionary<NumberFormat, string>()
    {
        { NumberFormat.Default, "Default" },
        { NumberFormat.Scientific, "Scientific" },
    };

    /// <summary>
    /// Four entries. "Gold" and "Platinum" are also TIER_TYPE labels, and the STATISTICS_TYPE
    /// labels GildedTierGold and GildedTierPlatinum end with the same words. The palette and tier
    /// names therefore line up as text, although PaletteType and TierType are different enums.
    /// "Default" has no TierType counterpart, and TIER_TYPE's Bronze and Silver have none here.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PaletteType, string> PALETTE_TYPE = new System.Collections.Generic.Dictionary<PaletteType, string>()
    {
        { PaletteType.Invalid, "Invalid" },
        { PaletteType.Default, "Default" },
        { PaletteType.Gold, "Gold" },
        { PaletteType.Platinum, "Platinum" },
    };

    /// <summary>
    /// The labels spell out the percentile bucket in words. Text built from them compares as words,
    /// so ordering by label does not give numeric rank order.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<Percentile, string> PERCENTILE = new System.Collections.Generic.Dictionary<Percentile, string>()
    {
        { Percentile.Invalid, "Invalid" },
        { Percentile.TopOne, "TopOne" },
        { Percentile.TopTwo, "TopTwo" },
        { Percentile.TopThree, "TopThree" },
        { Percentile.TopTen, "TopTen" },
        { Percentile.TopTwentyFive, "TopTwentyFive" },
        { Percentile.TopFifty, "TopFifty" },
        { Percentile.TopEighty, "TopEighty" },
        { Percentile.TopNinety, "TopNinety" },
        { Percentile.TopHundred, "TopHundred" },
    };

    /// <summary>
    /// Not every label equals its member name: PerkType.AdvisorPassiveBonus is labelled
    /// "AdvisorPassivePotency". Code that turns a label back into a member must use this table, not
    /// Enum.Parse.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PerkType, string> PERK_TYPE = new System.Collections.Generic.Dictionary<PerkType, string>()
    {
        { PerkType.Invalid, "Invalid" },
        { PerkType.AdvisorPassiveBonus, "AdvisorPassivePotency" },
        { PerkType.AdvisorProductPrice, "AdvisorProductPrice" },
        { PerkType.CurrencyPrestigePotency, "CurrencyPrestigePotency" },
        { PerkType.FacebookCrateKey, "FacebookCrateKey" },
        { PerkType.FacebookCurrencyGoldEmpire, "FacebookCurrencyGoldEmpire" },
        { PerkType.GachaProductPrice, "GachaProductPrice" },
        { PerkType.GoldEmpireIncome, "GoldEmpireIncome" },
        { PerkType.GoldEmpireMilestoneCost, "GoldEmpireMilestoneCost" },
        { PerkType.GoldEmpireProductPrice, "GoldEmpireProductPrice" },
        { PerkType.GoldEmpireUpgradeCost, "GoldEmpireUpgradeCost" },
        { PerkType.Income, "Income" },
        { PerkType.LuckyEventCurrencySoft, "LuckyEventCurrencySoft" },
        { PerkType.LuckyEventDuration, "LuckyEventDuration" },
        { PerkType.LuckyEventIncome, "LuckyEventIncome" },
        { PerkType.LuckyEventPotency, "LuckyEventPotency" },
        { PerkType.LuckyEventTapCrit, "LuckyEventTapCrit" },
        { PerkType.Maturation, "Maturation" },
        { PerkType.MilestoneCost, "MilestoneCost" },
        { PerkType.PerkCost, "PerkCost" },
        { PerkType.PerkRequirement, "PerkRequirement" },
        { PerkType.PrestigePotency, "PrestigePotency" },
        { PerkType.QuestCrateCurrencyGoldEmpire, "QuestCrateCurrencyGoldEmpire" },
        { PerkType.QuestCrateCurrencySoft, "QuestCrateCurrencySoft" },
        { PerkType.RewardCrateCurrencyFestival, "RewardCrateCurrencyFestival" },
        { PerkType.RewardCrateCurrencyGoldEmpire, "RewardCrateCurrencyGoldEmpire" },
        { PerkType.RewardCrateProductPrice, "RewardCrateProductPrice" },
        { PerkType.SocialCrateCurrencySoft, "SocialCrateCurrencySoft" },
        { PerkType.TapCrateKeyFrequency, "TapCrateKeyFrequency" },
        { PerkType.TapCritFrequency, "TapCritFrequency" },
        { PerkType.TapCritPotency, "TapCritPotency" },
        { PerkType.TapFestivalFrequency, "TapFestivalFrequency" },
        { PerkType.TapGoldEmpireFrequency, "TapGoldEmpireFrequency" },
        { PerkType.TapIncome, "TapIncome" },
        { PerkType.TapPremiumFrequency, "TapPremiumFrequency" },
        { PerkType.TournamentCrateKey, "TournamentCrateKey" },
        { PerkType.TournamentCurrencyGoldEmpire, "TournamentCurrencyGoldEmpire" },
        { PerkType.UpgradeCost, "UpgradeCost" },
    };

    /// <summary>
    /// The A/B/C suffixes on prestige, soft-currency and income-multiplier resources line up with
    /// the three lineages, matching the suffix pattern in DEPRECATED_LINEAGE_TYPE. Adding a lineage
    /// means adding a lettered entry for each group.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PlayerResourceType, string> PLAYER_RESOURCE_TYPE = new System.Collections.Generic.Dictionary<PlayerResourceType, string>()
    {
        { PlayerResourceType.Invalid, "Invalid" },
        { PlayerResourceType.CrateKey, "CrateKey" },
        { PlayerResourceType.CurrencyFestivalCapitalistHill, "CurrencyFestivalCapitalistHill" },
        { PlayerResourceType.CurrencyFestivalChristmas, "CurrencyFestivalChristmas" },
        { PlayerResourceType.CurrencyFestivalEaster, "CurrencyFestivalEaster" },
        { PlayerResourceType.CurrencyFestivalFathersDay, "CurrencyFestivalFathersDay" },
        { PlayerResourceType.CurrencyFestivalHalloween, "CurrencyFestivalHalloween" },
        { PlayerResourceType.CurrencyFestivalMotoCity, "CurrencyFestivalMotoCity" },
        { PlayerResourceType.CurrencyFestivalSpring, "CurrencyFestivalSpring" },
        { PlayerResourceType.CurrencyFestivalStPatricks, "CurrencyFestivalStPatricks" },
        { PlayerResourceType.CurrencyFestivalSummer, "CurrencyFestivalSummer" },
        { PlayerResourceType.CurrencyFestivalSuperBowl, "CurrencyFestivalSuperBowl" },
        { PlayerResourceType.CurrencyFestivalThanksgiving, "CurrencyFestivalThanksgiving" },
        { PlayerResourceType.CurrencyFestivalValentines, "CurrencyFestivalValentines" },
        { PlayerResourceType.CurrencyGoldEmpire, "CurrencyGoldEmpire" },
        { PlayerResourceType.CurrencyPremium, "CurrencyPremium" },
        { PlayerResourceType.CurrencyPrestigeA, "CurrencyPrestigeA" },
        { PlayerResourceType.CurrencyPrestigeB, "CurrencyPrestigeB" },
        { PlayerResourceType.CurrencyPrestigeC, "CurrencyPrestigeC" },
        { PlayerResourceType.CurrencySoftA, "CurrencySoftA" },
        { PlayerResourceType.CurrencySoftB, "CurrencySoftB" },
        { PlayerResourceType.CurrencySoftC, "CurrencySoftC" },
        { PlayerResourceType.IncomeMultiplierA, "IncomeMultiplierA" },
        { PlayerResourceType.IncomeMultiplierB, "IncomeMultiplierB" },
        { PlayerResourceType.IncomeMultiplierC, "IncomeMultiplierC" },
        { PlayerResourceType.TokenGachaBronze, "TokenGachaBronze" },
        { PlayerResourceType.TokenGachaSilver, "TokenGachaSilver" },
        { PlayerResourceType.TokenGachaGold, "TokenGachaGold" },
        { PlayerResourceType.TokenFortuneWheel, "TokenFortuneWheel" },
        { PlayerResourceType.TokenPrestige, "TokenPrestige" },
        { PlayerResourceType.TokenProductCurrencySoft, "TokenProductCurrencySoft" },
        { PlayerResourceType.TokenProfitBoost, "TokenProfitBoost" },
        { PlayerResourceType.TokenQuest, "TokenQuest" },
        { PlayerResourceType.TokenQuestRefresh, "TokenQuestRefresh" },
        { PlayerResourceType.VIP, "VIP" },
        { PlayerResourceType.VIPTime, "VIPTime" },
    };

    /// <summary>
    /// Resource grant sources include test and debug values such as Debug and UnitTest. They are
    /// labelled like any other value, so they show up in the same text stream.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PlayerResourceSource, string> PLAYER_RESOURCE_SOURCE = new System.Collections.Generic.Dictionary<PlayerResourceSource, string>()
    {
        { PlayerResourceSource.Invalid, "Invalid" },
        { PlayerResourceSource.Achievement, "Achievement" },
        { PlayerResourceSource.AdVideo, "AdVideo" },
        { PlayerResourceSource.AdvisorDuplicate, "AdvisorDuplicate" },
        { PlayerResourceSource.AdvisorPreset, "AdvisorPreset" },
        { PlayerResourceSource.CloudPatch, "CloudPatch" },
        { PlayerResourceSource.CloudSaveResolution, "CloudSaveResolution" },
        { PlayerResourceSource.CrateKey, "CrateKey" },
        { PlayerResourceSource.DailyGift, "DailyGift" },
        { PlayerResourceSource.Debug, "Debug" },
        { PlayerResourceSource.Facebook, "Facebook" },
        { PlayerResourceSource.Festival, "Festival" },
        { PlayerResourceSource.FortuneWheel, "FortuneWheel" },
        { PlayerResourceSource.Franchise, "Franchise" },
        { PlayerResourceSource.GoldEmpire, "GoldEmpire" },
        { PlayerResourceSource.IAP, "IAP" },
        { PlayerResourceSource.IAPEntitlement, "IAPEntitlement" },
        { PlayerResourceSource.IAPSubscription, "IAPSubscription" },
        { PlayerResourceSource.LuckyEvent, "LuckyEvent" },
        { PlayerResourceSource.NotEnoughCurrency, "NotEnoughCurrency" },
        { PlayerResourceSource.Notifications, "Notifications" },
        { PlayerResourceSource.Tapjoy, "Tapjoy" },
        { PlayerResourceSource.IronSource, "IronSource" },
        { PlayerResourceSource.Pack, "Pack" },
        { PlayerResourceSource.Patch, "Patch" },
        { PlayerResourceSource.Perk, "Perk" },
        { PlayerResourceSource.Prestige, "Prestige" },
        { PlayerResourceSource.PrestigeRebuild, "PrestigeRebuild" },
        { PlayerResourceSource.ProductGacha, "ProductGacha" },
        { PlayerResourceSource.ProductGoldEmpire, "ProductGoldEmpire" },
        { PlayerResourceSource.ProductInterstitial, "ProductInterstitial" },
        { PlayerResourceSource.ProductShop, "ProductShop" },
        { PlayerResourceSource.ProfitBoost, "ProfitBoost" },
        { PlayerResourceSource.PushNotification, "PushNotification" },
        { PlayerResourceSource.PushNotificationRefund, "PushNotificationRefund" },
        { PlayerResourceSource.Quest, "Quest" },
        { PlayerResourceSource.QuestRefresh, "QuestRefresh" },
        { PlayerResourceSource.Tap, "Tap" },
        { PlayerResourceSource.Tournament, "Tournament" },
        { PlayerResourceSource.Tutorial, "Tutorial" },
        { PlayerResourceSource.UnitTest, "UnitTest" },
        { PlayerResourceSource.UpgradeHouse, "UpgradeHouse" },
        { PlayerResourceSource.UpgradeFranchise, "UpgradeFranchise" },
        { PlayerResourceSource.VIP, "VIP" },
        { PlayerResourceSource.GemBoost, "GemBoost" },
    };

    /// <summary>
    /// The popup Variant keys get short labels with no popup prefix. The label alone does not show
    /// which popup it belongs to.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PopupNotEnoughCurrency.Variant, string> POPUP_NOT_ENOUGH_CURRENCY_VARIANT = new System.Collections.Generic.Dictionary<PopupNotEnoughCurrency.Variant, string>()
    {
        { PopupNotEnoughCurrency.Variant.Invalid, "Invalid" },
        { PopupNotEnoughCurrency.Variant.CurrencyPremium, "CurrencyPremium" },
        { PopupNotEnoughCurrency.Variant.CurrencySoft, "CurrencySoft" },
        { PopupNotEnoughCurrency.Variant.Festival, "Festival" },
        { PopupNotEnoughCurrency.Variant.Incent, "Incent" },
        { PopupNotEnoughCurrency.Variant.StarterPack, "StarterPack" },
    };

    /// <summary>
    /// Three entries. The key type PopupOfflineIncome.Variant is distinct from
    /// PopupStarterPack.Variant and PopupNotEnoughCurrency.Variant, so the three popup tables can
    /// never share a key. Their labels can still coincide: "Default" also appears in
    /// POPUP_STARTER_PACK_VARIANT, and "Incent" also appears in POPUP_NOT_ENOUGH_CURRENCY_VARIANT.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PopupOfflineIncome.Variant, string> POPUP_OFFLINE_INCOME_VARIANT = new System.Collections.Generic.Dictionary<PopupOfflineIncome.Variant, string>()
    {
        { PopupOfflineIncome.Variant.Invalid, "Invalid" },
        { PopupOfflineIncome.Variant.Default, "Default" },
        { PopupOfflineIncome.Variant.Incent, "Incent" },
    };

    /// <summary>
    /// Three entries. No other label in this class is the text "GoldBox". The starter-pack products
    /// in PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT are named StarterPack plus a number word and a price
    /// letter, for example "StarterPackTwoPriceC", so none of them equals this label.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PopupStarterPack.Variant, string> POPUP_STARTER_PACK_VARIANT = new System.Collections.Generic.Dictionary<PopupStarterPack.Variant, string>()
    {
        { PopupStarterPack.Variant.Invalid, "Invalid" },
        { PopupStarterPack.Variant.Default, "Default" },
        { PopupStarterPack.Variant.GoldBox, "GoldBox" },
    };

    /// <summary>
    /// Three entries. Affordable and NotAffordable are separate keys, so a two-way affordability
    /// result maps onto exactly two of them. Invalid is a third, separate value with its own
    /// "Invalid" label, not a synonym for either outcome.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PriceStatus, string> PRICE_STATUS = new System.Collections.Generic.Dictionary<PriceStatus, string>()
    {
        { PriceStatus.Invalid, "Invalid" },
        { PriceStatus.Affordable, "Affordable" },
        { PriceStatus.NotAffordable, "NotAffordable" },
    };

    /// <summary>
    /// The labels name the tier's number in words. The set skips values (no Four, Six and so on),
    /// so only the listed tiers have real labels.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PriceTier, string> PRICE_TIER = new System.Collections.Generic.Dictionary<PriceTier, string>()
    {
        { PriceTier.One, "One" },
        { PriceTier.Two, "Two" },
        { PriceTier.Three, "Three" },
        { PriceTier.Five, "Five" },
        { PriceTier.Ten, "Ten" },
        { PriceTier.Fifteen, "Fifteen" },
        { PriceTier.Twenty, "Twenty" },
        { PriceTier.TwentyFive, "TwentyFive" },
        { PriceTier.Fifty, "Fifty" },
        { PriceTier.Hundred, "Hundred" },
    };

    /// <summary>
    /// The variants follow a grid: StarterPack One–Nine with price letters A–D, PackTierZero prices
    /// Zero–Five with letters A–I, and PackTier One–Six with letters up to K or L. Each variant
    /// here has a matching WidgetProductIAP + same-suffix entry in UI_SHOW_SOURCE, so adding one
    /// usually means adding both.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<ProductIAPCurrencyPremium.Variant, string> PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT = new System.Collections.Generic.Dictionary<ProductIAPCurrencyPremium.Variant, string>()
    {
        { ProductIAPCurrencyPremium.Variant.Invalid, "Invalid" },
        { ProductIAPCurrencyPremium.Variant.One, "One" },
        { ProductIAPCurrencyPremium.Variant.Two, "Two" },
        { ProductIAPCurrencyPremium.Variant.Three, "Three" },
        { ProductIAPCurrencyPremium.Variant.Four, "Four" },
        { ProductIAPCurrencyPremium.Variant.Five, "Five" },
        { ProductIAPCurrencyPremium.Variant.Six, "Six" },
        { ProductIAPCurrencyPremium.Variant.Seven, "Seven" },
        { ProductIAPCurrencyPremium.Variant.Eight, "Eight" },
        { ProductIAPCurrencyPremium.Variant.DiscountThree, "DiscountThree" },
        { ProductIAPCurrencyPremium.Variant.DiscountFour, "DiscountFour" },
        { ProductIAPCurrencyPremium.Variant.DiscountFive, "DiscountFive" },
        { ProductIAPCurrencyPremium.Variant.DiscountSix, "DiscountSix" },
        { ProductIAPCurrencyPremium.Variant.DiscountSeven, "DiscountSeven" },
        { ProductIAPCurrencyPremium.Variant.DiscountEight, "DiscountEight" },
        { ProductIAPCurrencyPremium.Variant.StarterPackOnePriceA, "StarterPackOnePriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackOnePriceB, "StarterPackOnePriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackOnePriceC, "StarterPackOnePriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackOnePriceD, "StarterPackOnePriceD" },
        { ProductIAPCurrencyPremium.Variant.StarterPackTwoPriceA, "StarterPackTwoPriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackTwoPriceB, "StarterPackTwoPriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackTwoPriceC, "StarterPackTwoPriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackTwoPriceD, "StarterPackTwoPriceD" },
        { ProductIAPCurrencyPremium.Variant.StarterPackThreePriceA, "StarterPackThreePriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackThreePriceB, "StarterPackThreePriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackThreePriceC, "StarterPackThreePriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackThreePriceD, "StarterPackThreePriceD" },
        { ProductIAPCurrencyPremium.Variant.StarterPackFourPriceA, "StarterPackFourPriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackFourPriceB, "StarterPackFourPriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackFourPriceC, "StarterPackFourPriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackFourPriceD, "StarterPackFourPriceD" },
        { ProductIAPCurrencyPremium.Variant.StarterPackFivePriceA, "StarterPackFivePriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackFivePriceB, "StarterPackFivePriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackFivePriceC, "StarterPackFivePriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackFivePriceD, "StarterPackFivePriceD" },
        { ProductIAPCurrencyPremium.Variant.StarterPackSixPriceA, "StarterPackSixPriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackSixPriceB, "StarterPackSixPriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackSixPriceC, "StarterPackSixPriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackSixPriceD, "StarterPackSixPriceD" },
        { ProductIAPCurrencyPremium.Variant.StarterPackSevenPriceA, "StarterPackSevenPriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackSevenPriceB, "StarterPackSevenPriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackSevenPriceC, "StarterPackSevenPriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackSevenPriceD, "StarterPackSevenPriceD" },
        { ProductIAPCurrencyPremium.Variant.StarterPackEightPriceA, "StarterPackEightPriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackEightPriceB, "StarterPackEightPriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackEightPriceC, "StarterPackEightPriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackEightPriceD, "StarterPackEightPriceD" },
        { ProductIAPCurrencyPremium.Variant.StarterPackNinePriceA, "StarterPackNinePriceA" },
        { ProductIAPCurrencyPremium.Variant.StarterPackNinePriceB, "StarterPackNinePriceB" },
        { ProductIAPCurrencyPremium.Variant.StarterPackNinePriceC, "StarterPackNinePriceC" },
        { ProductIAPCurrencyPremium.Variant.StarterPackNinePriceD, "StarterPackNinePriceD" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroA, "PackTierZeroPriceZeroA" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroB, "PackTierZeroPriceZeroB" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroC, "PackTierZeroPriceZeroC" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroD, "PackTierZeroPriceZeroD" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroE, "PackTierZeroPriceZeroE" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroF, "PackTierZeroPriceZeroF" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroG, "PackTierZeroPriceZeroG" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroH, "PackTierZeroPriceZeroH" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceZeroI, "PackTierZeroPriceZeroI" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneA, "PackTierZeroPriceOneA" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneB, "PackTierZeroPriceOneB" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneC, "PackTierZeroPriceOneC" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneD, "PackTierZeroPriceOneD" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneE, "PackTierZeroPriceOneE" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneF, "PackTierZeroPriceOneF" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneG, "PackTierZeroPriceOneG" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneH, "PackTierZeroPriceOneH" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceOneI, "PackTierZeroPriceOneI" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoA, "PackTierZeroPriceTwoA" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoB, "PackTierZeroPriceTwoB" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoC, "PackTierZeroPriceTwoC" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoD, "PackTierZeroPriceTwoD" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoE, "PackTierZeroPriceTwoE" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoF, "PackTierZeroPriceTwoF" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoG, "PackTierZeroPriceTwoG" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoH, "PackTierZeroPriceTwoH" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceTwoI, "PackTierZeroPriceTwoI" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeA, "PackTierZeroPriceThreeA" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeB, "PackTierZeroPriceThreeB" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeC, "PackTierZeroPriceThreeC" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeD, "PackTierZeroPriceThreeD" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeE, "PackTierZeroPriceThreeE" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeF, "PackTierZeroPriceThreeF" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeG, "PackTierZeroPriceThreeG" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeH, "PackTierZeroPriceThreeH" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceThreeI, "PackTierZeroPriceThreeI" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourA, "PackTierZeroPriceFourA" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourB, "PackTierZeroPriceFourB" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourC, "PackTierZeroPriceFourC" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourD, "PackTierZeroPriceFourD" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourE, "PackTierZeroPriceFourE" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourF, "PackTierZeroPriceFourF" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourG, "PackTierZeroPriceFourG" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourH, "PackTierZeroPriceFourH" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFourI, "PackTierZeroPriceFourI" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveA, "PackTierZeroPriceFiveA" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveB, "PackTierZeroPriceFiveB" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveC, "PackTierZeroPriceFiveC" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveD, "PackTierZeroPriceFiveD" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveE, "PackTierZeroPriceFiveE" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveF, "PackTierZeroPriceFiveF" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveG, "PackTierZeroPriceFiveG" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveH, "PackTierZeroPriceFiveH" },
        { ProductIAPCurrencyPremium.Variant.PackTierZeroPriceFiveI, "PackTierZeroPriceFiveI" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneA, "PackTierOneA" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneB, "PackTierOneB" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneC, "PackTierOneC" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneD, "PackTierOneD" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneE, "PackTierOneE" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneF, "PackTierOneF" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneG, "PackTierOneG" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneH, "PackTierOneH" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneI, "PackTierOneI" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneJ, "PackTierOneJ" },
        { ProductIAPCurrencyPremium.Variant.PackTierOneK, "PackTierOneK" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoA, "PackTierTwoA" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoB, "PackTierTwoB" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoC, "PackTierTwoC" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoD, "PackTierTwoD" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoE, "PackTierTwoE" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoF, "PackTierTwoF" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoG, "PackTierTwoG" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoH, "PackTierTwoH" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoI, "PackTierTwoI" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoJ, "PackTierTwoJ" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoK, "PackTierTwoK" },
        { ProductIAPCurrencyPremium.Variant.PackTierTwoL, "PackTierTwoL" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeA, "PackTierThreeA" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeB, "PackTierThreeB" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeC, "PackTierThreeC" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeD, "PackTierThreeD" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeE, "PackTierThreeE" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeF, "PackTierThreeF" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeG, "PackTierThreeG" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeH, "PackTierThreeH" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeI, "PackTierThreeI" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeJ, "PackTierThreeJ" },
        { ProductIAPCurrencyPremium.Variant.PackTierThreeK, "PackTierThreeK" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourA, "PackTierFourA" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourB, "PackTierFourB" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourC, "PackTierFourC" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourD, "PackTierFourD" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourE, "PackTierFourE" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourF, "PackTierFourF" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourG, "PackTierFourG" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourH, "PackTierFourH" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourI, "PackTierFourI" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourJ, "PackTierFourJ" },
        { ProductIAPCurrencyPremium.Variant.PackTierFourK, "PackTierFourK" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveA, "PackTierFiveA" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveB, "PackTierFiveB" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveC, "PackTierFiveC" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveD, "PackTierFiveD" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveE, "PackTierFiveE" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveF, "PackTierFiveF" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveG, "PackTierFiveG" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveH, "PackTierFiveH" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveI, "PackTierFiveI" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveJ, "PackTierFiveJ" },
        { ProductIAPCurrencyPremium.Variant.PackTierFiveK, "PackTierFiveK" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixA, "PackTierSixA" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixB, "PackTierSixB" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixC, "PackTierSixC" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixD, "PackTierSixD" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixE, "PackTierSixE" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixF, "PackTierSixF" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixG, "PackTierSixG" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixH, "PackTierSixH" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixI, "PackTierSixI" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixJ, "PackTierSixJ" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixK, "PackTierSixK" },
        { ProductIAPCurrencyPremium.Variant.PackTierSixL, "PackTierSixL" },
    };

    /// <summary>
    /// Only one real subscription variant is labelled. Any other value relies on padding in setup.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<ProductIAPSubscription.Variant, string> PRODUCT_IAP_SUBSCRIPTION_VARIANT = new System.Collections.Generic.Dictionary<ProductIAPSubscription.Variant, string>()
    {
        { ProductIAPSubscription.Variant.Invalid, "Invalid" },
        { ProductIAPSubscription.Variant.CurrencyPremiumA, "CurrencyPremiumA" },
    };

    /// <summary>
    /// The ProductShop variants have matching WidgetProductShop + name entries in UI_SHOW_SOURCE
    /// for some of them, but not all. AdvisorCustom and IncomeMultiplierThree–Eight, for example,
    /// have no widget counterpart listed there.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<ProductShop.Variant, string> PRODUCT_SHOP_VARIANT = new System.Collections.Generic.Dictionary<ProductShop.Variant, string>()
    {
        { ProductShop.Variant.Invalid, "Invalid" },
        { ProductShop.Variant.CurrencyPrestige, "CurrencyPrestige" },
        { ProductShop.Variant.MidasTap, "MidasTap" },
        { ProductShop.Variant.CurrencySoftOne, "CurrencySoftOne" },
        { ProductShop.Variant.CurrencySoftTwo, "CurrencySoftTwo" },
        { ProductShop.Variant.IncomeMultiplierOne, "IncomeMultiplierOne" },
        { ProductShop.Variant.IncomeMultiplierTwo, "IncomeMultiplierTwo" },
        { ProductShop.Variant.IncomeMultiplierThree, "IncomeMultiplierThree" },
        { ProductShop.Variant.IncomeMultiplierFour, "IncomeMultiplierFour" },
        { ProductShop.Variant.IncomeMultiplierFive, "IncomeMultiplierFive" },
        { ProductShop.Variant.IncomeMultiplierSix, "IncomeMultiplierSix" },
        { ProductShop.Variant.IncomeMultiplierSeven, "IncomeMultiplierSeven" },
        { ProductShop.Variant.IncomeMultiplierEight, "IncomeMultiplierEight" },
        { ProductShop.Variant.CrateKeyOne, "CrateKeyOne" },
        { ProductShop.Variant.CrateKeyTwo, "CrateKeyTwo" },
        { ProductShop.Variant.CrateKeyThree, "CrateKeyThree" },
        { ProductShop.Variant.AdvisorOne, "AdvisorOne" },
        { ProductShop.Variant.AdvisorTwo, "AdvisorTwo" },
        { ProductShop.Variant.AdvisorThree, "AdvisorThree" },
        { ProductShop.Variant.AdvisorFour, "AdvisorFour" },
        { ProductShop.Variant.AdvisorFive, "AdvisorFive" },
        { ProductShop.Variant.AdvisorSix, "AdvisorSix" },
        { ProductShop.Variant.AdvisorCustom, "AdvisorCustom" },
    };

    /// <summary>
    /// The three labels match the WidgetProductPlayerResource + name entries in UI_SHOW_SOURCE.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<ProductStandardPlayerResource.Variant, string> PRODUCT_STANDARD_PLAYER_RESOURCE_VARIANT = new System.Collections.Generic.Dictionary<ProductStandardPlayerResource.Variant, string>()
    {
        { ProductStandardPlayerResource.Variant.Invalid, "Invalid" },
        { ProductStandardPlayerResource.Variant.GoldEmpireSoft, "GoldEmpireSoft" },
        { ProductStandardPlayerResource.Variant.GoldEmpirePremiumOne, "GoldEmpirePremiumOne" },
        { ProductStandardPlayerResource.Variant.GoldEmpirePremiumTwo, "GoldEmpirePremiumTwo" },
    };

    /// <summary>
    /// Nine entries. These source names carry no "Product" prefix, while PLAYER_RESOURCE_SOURCE
    /// spells the related values ProductGacha, ProductGoldEmpire, ProductInterstitial and
    /// ProductShop. So "Gacha" here never equals "ProductGacha" there. Pack, CrateKey, GoldEmpire,
    /// IAP and UnitTest are spelled the same in both tables, and PLAYER_RESOURCE_SOURCE has no
    /// plain "Shop", "Gacha" or "Interstitial".
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<ProductSource, string> PRODUCT_SOURCE = new System.Collections.Generic.Dictionary<ProductSource, string>()
    {
        { ProductSource.Invalid, "Invalid" },
        { ProductSource.IAP, "IAP" },
        { ProductSource.Interstitial, "Interstitial" },
        { ProductSource.Gacha, "Gacha" },
        { ProductSource.Shop, "Shop" },
        { ProductSource.Pack, "Pack" },
        { ProductSource.CrateKey, "CrateKey" },
        { ProductSource.GoldEmpire, "GoldEmpire" },
        { ProductSource.UnitTest, "UnitTest" },
    };

    /// <summary>
    /// The labels are used as written. Any character in a string, punctuation included, becomes
    /// part of the text consumers receive.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<ProductSpendingType, string> PRODUCT_SPENDING_TYPE = new System.Collections.Generic.Dictionary<ProductSpendingType, string>()
    {
        { ProductSpendingType.Invalid, "Invalid," },
        { ProductSpendingType.Advisor, "Advisor" },
        { ProductSpendingType.Shop, "Shop" },
        { ProductSpendingType.Misc, "Misc" },
    };

    /// <summary>
    /// ProductTier starts at Zero and has no Invalid member listed. The Vanilla tiers sit after the
    /// numbered ones.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<ProductTier, string> PRODUCT_TIER = new System.Collections.Generic.Dictionary<ProductTier, string>()
    {
        { ProductTier.Zero, "Zero" },
        { ProductTier.One, "One" },
        { ProductTier.Two, "Two" },
        { ProductTier.Three, "Three" },
        { ProductTier.Four, "Four" },
        { ProductTier.Five, "Five" },
        { ProductTier.Six, "Six" },
        { ProductTier.VanillaA, "VanillaA" },
        { ProductTier.VanillaB, "VanillaB" },
        { ProductTier.VanillaC, "VanillaC" },
    };

    /// <summary>
    /// As with PRODUCT_SPENDING_TYPE, the label literal, punctuation included, is the exact text
    /// used for the value.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<ProfitBoostSource, string> PROFIT_BOOST_SOURCE = new System.Collections.Generic.Dictionary<ProfitBoostSource, string>()
    {
        { ProfitBoostSource.Invalid, "Invalid," },
        { ProfitBoostSource.CurrencyPremium, "CurrencyPremium" },
        { ProfitBoostSource.TokenProfitBoost, "TokenProfitBoost" },
        { ProfitBoostSource.Video, "Video" },
    };

    /// <summary>
    /// Eleven entries: four Churn values, three Event values, two CurrencyPremium values,
    /// VersionUpdate and Invalid. PushNotificationType is separate from NotificationType. Apart
    /// from "Invalid", none of these labels equals a NOTIFICATION_TYPE label; for example,
    /// "CurrencyPremiumSale" here differs from "ExpiringCurrencyPremiumSale" there. "EventCTA"
    /// keeps its capitals, so matching against it is case-sensitive.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<PushNotificationType, string> PUSH_NOTIFICATION_TYPE = new System.Collections.Generic.Dictionary<PushNotificationType, string>()
    {
        { PushNotificationType.Invalid, "Invalid" },
        { PushNotificationType.ChurnIncentivized, "ChurnIncentivized" },
        { PushNotificationType.ChurnSale, "ChurnSale" },
        { PushNotificationType.ChurnSocial, "ChurnSocial" },
        { PushNotificationType.ChurnStandard, "ChurnStandard" },
        { PushNotificationType.CurrencyPremiumRefund, "CurrencyPremiumRefund" },
        { PushNotificationType.CurrencyPremiumSale, "CurrencyPremiumSale" },
        { PushNotificationType.EventCTA, "EventCTA" },
        { PushNotificationType.EventStart, "EventStart" },
        { PushNotificationType.EventWarning, "EventWarning" },
        { PushNotificationType.VersionUpdate, "VersionUpdate" },
    };

    /// <summary>
    /// Twenty-five entries. Four families come in A, B and C forms: AcquireCurrencyPrestige,
    /// AcquireTapIncome, BuyGoldEmpire and BuyPerks, twelve keys in all, leaving thirteen
    /// unlettered keys including Invalid. Each letter is its own key, so one more letter means one
    /// more line per family. TapCritical is the same text as a STATISTICS_TYPE label, and
    /// UpgradeFranchise as a PLAYER_RESOURCE_SOURCE label, although the enums differ.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<QuestType, string> QUEST_TYPE = new System.Collections.Generic.Dictionary<QuestType, string>()
    {
        { QuestType.Invalid, "Invalid" },
        { QuestType.AcceptLuckyEvents, "AcceptLuckyEvents" },
        { QuestType.AcceptLuckyEventsMaturationIncome, "AcceptLuckyEventsMaturationIncome" },
        { QuestType.AcceptLuckyEventsTapCrit, "AcceptLuckyEventsTapCrit" },
        { QuestType.AcquireAdvisors, "AcquireAdvisors" },
        { QuestType.AcquireCrateKeys, "AcquireCrateKeys" },
        { QuestType.AcquireCurrencyPrestigeA, "AcquireCurrencyPrestigeA" },
        { QuestType.AcquireCurrencyPrestigeB, "AcquireCurrencyPrestigeB" },
        { QuestType.AcquireCurrencyPrestigeC, "AcquireCurrencyPrestigeC" },
        { QuestType.AcquireTapIncomeA, "AcquireTapIncomeA" },
        { QuestType.AcquireTapIncomeB, "AcquireTapIncomeB" },
        { QuestType.AcquireTapIncomeC, "AcquireTapIncomeC" },
        { QuestType.BuyHouses, "BuyHouses" },
        { QuestType.BuyGoldEmpireA, "BuyGoldEmpireA" },
        { QuestType.BuyGoldEmpireB, "BuyGoldEmpireB" },
        { QuestType.BuyGoldEmpireC, "BuyGoldEmpireC" },
        { QuestType.BuyPerksA, "BuyPerksA" },
        { QuestType.BuyPerksB, "BuyPerksB" },
        { QuestType.BuyPerksC, "BuyPerksC" },
        { QuestType.SpendCurrencyPremium, "SpendCurrencyPremium" },
        { QuestType.TapCritical, "TapCritical" },
        { QuestType.TapGoldEmpire, "TapGoldEmpire" },
        { QuestType.TapHouse, "TapHouse" },
        { QuestType.TapPremium, "TapPremium" },
        { QuestType.UpgradeFranchise, "UpgradeFranchise" },
    };

    /// <summary>
    /// The key type is spelled RewardSouce and is used as written. The field name is REWARD_SOURCE.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<RewardSouce, string> REWARD_SOURCE = new System.Collections.Generic.Dictionary<RewardSouce, string>()
    {
        { RewardSouce.Invalid, "Invalid" },
        { RewardSouce.AdVideo, "AdVideo" },
        { RewardSouce.CrateKey, "CrateKey" },
        { RewardSouce.DailyGift, "DailyGift" },
        { RewardSouce.Facebook, "Facebook" },
        { RewardSouce.Festival, "Festival" },
        { RewardSouce.FortuneWheel, "FortuneWheel" },
        { RewardSouce.Quest, "Quest" },
        { RewardSouce.Tournament, "Tournament" },
        { RewardSouce.Tutorial, "Tutorial" },
    };

    /// <summary>
    /// The field name is STATISTICS_TYPE while the key type is StatisticType. The statistic labels
    /// copy the member names exactly.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<StatisticType, string> STATISTICS_TYPE = new System.Collections.Generic.Dictionary<StatisticType, string>()
    {
        { StatisticType.Invalid, "Invalid" },
        { StatisticType.Taps, "Taps" },
        { StatisticType.TapCritical, "TapCritical" },
        { StatisticType.TapCurrencySoft, "TapCurrencySoft" },
        { StatisticType.TapCurrencyGoldEmpire, "TapCurrencyGoldEmpire" },
        { StatisticType.TapCrateKey, "TapCrateKey" },
        { StatisticType.CollectedLuckyEvents, "CollectedLuckyEvents" },
        { StatisticType.UnlockedAdvisors, "UnlockedAdvisors" },
        { StatisticType.SwappedAdvisors, "SwappedAdvisors" },
        { StatisticType.BuildingAdvisors, "BuildingAdvisors" },
        { StatisticType.PurchasedHouses, "PurchasedHouses" },
        { StatisticType.PurchasedFranchises, "PurchasedFranchises" },
        { StatisticType.UpgradedHouses, "UpgradedHouses" },
        { StatisticType.UpgradedFranchises, "UpgradedFranchises" },
        { StatisticType.CurrentHighestLevelFranchise, "CurrentHighestLevelFranchise" },
        { StatisticType.UpgradedFood, "UpgradedFood" },
        { StatisticType.UpgradedShopping, "UpgradedShopping" },
        { StatisticType.UpgradedEntertainment, "UpgradedEntertainment" },
        { StatisticType.UpgradedIndustrial, "UpgradedIndustrial" },
        { StatisticType.UpgradedPublic, "UpgradedPublic" },
        { StatisticType.UpgradedCommerce, "UpgradedCommerce" },
        { StatisticType.PurchasedHouseA, "PurchasedHouseA" },
        { StatisticType.PurchasedHouseB, "PurchasedHouseB" },
        { StatisticType.PurchasedHouseC, "PurchasedHouseC" },
        { StatisticType.PurchasedHouseD, "PurchasedHouseD" },
        { StatisticType.PurchasedHouseE, "PurchasedHouseE" },
        { StatisticType.PurchasedHouseF, "PurchasedHouseF" },
        { StatisticType.PurchasedHouseG, "PurchasedHouseG" },
        { StatisticType.PurchasedHouseH, "PurchasedHouseH" },
        { StatisticType.PurchasedHouseI, "PurchasedHouseI" },
        { StatisticType.AcquiredCurrencyPremium, "AcquiredCurrencyPremium" },
        { StatisticType.AcquiredCurrencyPrestige, "AcquiredCurrencyPrestige" },
        { StatisticType.AcquiredCurrencySoft, "AcquiredCurrencySoft" },
        { StatisticType.AcquiredIncomeMultiplier, "AcquiredIncomeMultiplier" },
        { StatisticType.SpentCurrencyPremium, "SpentCurrencyPremium" },
        { StatisticType.SpentCurrencyPrestige, "SpentCurrencyPrestige" },
        { StatisticType.SpentCurrencySoft, "SpentCurrencySoft" },
        { StatisticType.SpentIncomeMultiplier, "SpentIncomeMultiplier" },
        { StatisticType.CurrentCurrencyPremium, "CurrentCurrencyPremium" },
        { StatisticType.CurrentCurrencyPrestige, "CurrentCurrencyPrestige" },
        { StatisticType.CurrentCurrencySoft, "CurrentCurrencySoft" },
        { StatisticType.CurrentIncomeMultiplier, "CurrentIncomeMultiplier" },
        { StatisticType.CurrentIncomeSoft, "CurrentIncomeSoft" },
        { StatisticType.MaxCurrencyPremium, "MaxCurrencyPremium" },
        { StatisticType.MaxCurrencyPrestige, "MaxCurrencyPrestige" },
        { StatisticType.MaxCurrencySoft, "MaxCurrencySoft" },
        { StatisticType.MaxIncomeSoft, "MaxIncomeSoft" },
        { StatisticType.MaxIncomeMultiplier, "MaxIncomeMultiplier" },
        { StatisticType.GildedFranchise, "GildedFranchise" },
        { StatisticType.GildedTierGold, "GildedTierGold" },
        { StatisticType.GildedTierPlatinum, "GildedTierPlatinum" },
        { StatisticType.NumQuestsComplete, "NumQuestsComplete" },
        { StatisticType.NumRewardCrates, "NumRewardCrates" },
        { StatisticType.NumRewardCratesGold, "NumRewardCratesGold" },
        { StatisticType.NumVideosCompleted, "NumVideosCompleted" },
        { StatisticType.SecondsInGame, "SecondsInGame" },
        { StatisticType.SecondsSinceInstall, "SecondsSinceInstall" },
        { StatisticType.Session, "Session" },
    };

    /// <summary>
    /// SubTier runs One through Ten, plus Invalid.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<SubTier, string> SUB_TIER = new System.Collections.Generic.Dictionary<SubTier, string>()
    {
        { SubTier.Invalid, "Invalid" },
        { SubTier.One, "One" },
        { SubTier.Two, "Two" },
        { SubTier.Three, "Three" },
        { SubTier.Four, "Four" },
        { SubTier.Five, "Five" },
        { SubTier.Six, "Six" },
        { SubTier.Seven, "Seven" },
        { SubTier.Eight, "Eight" },
        { SubTier.Nine, "Nine" },
        { SubTier.Ten, "Ten" },
    };

    /// <summary>
    /// Four entries: Invalid, then Failed, Passed and Pending in alphabetical order. That order
    /// exists only in the source text. Lookups go by key and do not depend on it.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<TestState, string> TEST_STATE = new System.Collections.Generic.Dictionary<TestState, string>()
    {
        { TestState.Invalid, "Invalid" },
        { TestState.Failed, "Failed" },
        { TestState.Passed, "Passed" },
        { TestState.Pending, "Pending" },
    };

    /// <summary>
    /// This table has both Invalid and None. They are separate values with separate labels.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<TierType, string> TIER_TYPE = new System.Collections.Generic.Dictionary<TierType, string>()
    {
        { TierType.Invalid, "Invalid" },
        { TierType.Bronze, "Bronze" },
        { TierType.Silver, "Silver" },
        { TierType.Gold, "Gold" },
        { TierType.Platinum, "Platinum" },
        { TierType.Global, "Global" },
        { TierType.None, "None" },
    };

    /// <summary>
    /// Toaster.Side labels are short member names, shared in form with other nested enums.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<Toaster.Side, string> TOAST_SIDE = new System.Collections.Generic.Dictionary<Toaster.Side, string>()
    {
        { Toaster.Side.Invalid, "Invalid" },
        { Toaster.Side.Left, "Left" },
        { Toaster.Side.Right, "Right" },
        { Toaster.Side.Bottom, "Bottom" },
    };

    /// <summary>
    /// The largest table. The neutral entry is Untracked, not Invalid. Labels copy member names
    /// exactly, spelling included, so renaming a member leaves its label as it was, and correcting
    /// a label changes the reported text.
    /// </summary>
    public static readonly System.Collections.Generic.Dictionary<UIShowSource, string> UI_SHOW_SOURCE = new System.Collections.Generic.Dictionary<UIShowSource, string>()
    {
        { UIShowSource.Untracked, "Untracked" },
        { UIShowSource.AndroidButtonMenu, "AndroidButtonMenu" },
        { UIShowSource.DebugMenu, "DebugMenu" },
        { UIShowSource.GameNotificaion, "GameNotificaion" },
        { UIShowSource.HUDBottomAdvisorSlot, "HUDBottomAdvisorSlot" },
        { UIShowSource.HUDBottomAdvisorSwap, "HUDBottomAdvisorSwap" },
        { UIShowSource.HUDBottomButtonShop, "HUDBottomButtonShop" },
        { UIShowSource.HUDBottomButtonQuests, "HUDBottomButtonQuests" },
        { UIShowSource.HUDBottomButtonTapjoy, "HUDBottomButtonTapjoy" },
        { UIShowSource.HUDBottomButtonTravel, "HUDBottomButtonTravel" },
        { UIShowSource.HUDTopButtonCurrencyPremium, "HUDTopButtonCurrencyPremium" },
        { UIShowSource.HUDTopButtonCurrencySoft, "HUDTopButtonCurrencySoft" },
        { UIShowSource.HUDTopButtonMenu, "HUDTopButtonMenu" },
        { UIShowSource.InternalInterstitial, "InternalInterstitial" },
        { UIShowSource.NavigateBackwards, "NavigateBackwards" },
        { UIShowSource.PopupAdvisorGachaButtonCollection, "PopupAdvisorGachaButtonCollection" },
        { UIShowSource.PopupAdvisorGachaButtonFestival, "PopupAdvisorGachaButtonFestival" },
        { UIShowSource.PopupAdvisorGachaSaleButton, "PopupAdvisorGachaSaleButton" },
        { UIShowSource.PopupAdvisorProductAvailableButton, "PopupAdvisorProductAvailableButton" },
        { UIShowSource.PopupCloudSaveRestoreButtonCloud, "PopupCloudSaveRestoreButtonCloud" },
        { UIShowSource.PopupCloudSaveRestoreButtonLocal, "PopupCloudSaveRestoreButtonLocal" },
        { UIShowSource.PopupCrateKeysButtonIronSource, "PopupCrateKeysButtonIronSource" },
        { UIShowSource.PopupCrateKeysButtonRewardCrates, "PopupCrateKeysButtonRewardCrates" },
        { UIShowSource.PopupCurrencyGoldEmpireButtonGoldEmpire, "PopupCurrencyGoldEmpireButtonGoldEmpire" },
        { UIShowSource.PopupCurrencyGoldEmpirePaletteSelectButtonGoldEmpire, "PopupCurrencyGoldEmpirePaletteSelectButtonGoldEmpire" },
        { UIShowSource.PopupCurrencyPremiumButtonShop, "PopupCurrencyPremiumButtonShop" },
        { UIShowSource.PopupCurrencyPremiumSaleButton, "PopupCurrencyPremiumSaleButton" },
        { UIShowSource.PopupDailyGiftButtonCollect, "PopupDailyGiftButtonCollect" },
        { UIShowSource.PopupFacebookConnected, "PopupFacebookConnected" },
        { UIShowSource.PopupFacebookConnecting, "PopupFacebookConnecting" },
        { UIShowSource.PopupFacebookInviteButtonCollect, "PopupFacebookInviteButtonCollect" },
        { UIShowSource.PopupFacebookInviteButtonInvite, "PopupFacebookInviteButtonInvite" },
        { UIShowSource.PopupGameSocialButtonSignOut, "PopupGameSocialButtonSignOut" },
        { UIShowSource.PopupGooglePlaySignOutButtonDecline, "PopupGooglePlaySignOutButtonDecline" },
        { UIShowSource.PopupLuckyEventButtonAccept, "PopupLuckyEventButtonAccept" },
        { UIShowSource.PopupLuckyEventButtonCurrencyPremium, "PopupLuckyEventButtonCurrencyPremium" },
        { UIShowSource.PopupManager, "PopupManager" },
        { UIShowSource.PopupMidasTapButtonBuy, "PopupMidasTapButtonBuy" },
        { UIShowSource.PopupNotEnoughCurrencyButtonExchange, "PopupNotEnoughCurrencyButtonExchange" },
        { UIShowSource.PopupNotEnoughCurrencyButtonPremium, "PopupNotEnoughCurrencyButtonPremium" },
        { UIShowSource.PopupNotEnoughCurrencyButtonProfitBoostBonus, "PopupNotEnoughCurrencyButtonProfitBoostBonus" },
        { UIShowSource.PopupNotEnoughCurrencyButtonPremiumFree, "PopupNotEnoughCurrencyButtonPremiumFree" },
        { UIShowSource.PopupNotEnoughCrateKeyButtonCrateKey, "PopupNotEnoughCrateKeyButtonCrateKey" },
        { UIShowSource.PopupNotEnoughCrateKeyButtonIronSource, "PopupNotEnoughCrateKeyButtonIronSource" },
        { UIShowSource.PopupNotificationsReminderButtonConfirm, "PopupNotificationsReminderButtonConfirm" },
        { UIShowSource.PopupNotificationsReminderButtonDecline, "PopupNotificationsReminderButtonDecline" },
        { UIShowSource.PopupOfferWallRewardsButtonRewardVault, "PopupOfferWallRewardsButtonRewardVault" },
        { UIShowSource.PopupPrestigeConfirmationButtonNoReset, "PopupPrestigeConfirmationButtonNoReset" },
        { UIShowSource.PopupPrestigeConfirmationButtonReset, "PopupPrestigeConfirmationButtonReset" },
        { UIShowSource.PopupPrestigeWarning, "PopupPrestigeWarning" },
        { UIShowSource.PopupProfitBoostButtonActivate, "PopupProfitBoostButtonActivate" },
        { UIShowSource.PopupProductCouponButton, "PopupProductCouponButton" },
        { UIShowSource.PopupRateUsButtonFeedback, "PopupRateUsButtonFeedback" },
        { UIShowSource.PopupRebuildButtonDecline, "PopupRebuildButtonDecline" },
        { UIShowSource.PopupRebuildButtonPurchase, "PopupRebuildButtonPurchase" },
        { UIShowSource.PopupRewardButtonClaim, "PopupRewardButtonClaim" },
        { UIShowSource.PopupTournamentLoginButtonFacebook, "PopupTournamentLoginButtonFacebook" },
        { UIShowSource.PopupTournamentLoginButtonGuest, "PopupTournamentLoginButtonGuest" },
        { UIShowSource.PopupTournamentPrestigeConfirm, "PopupTournamentPrestigeConfirm" },
        { UIShowSource.PopupTournamentStateButtonAdvisors, "PopupTournamentStateButtonAdvisors" },
        { UIShowSource.PopupTournamentStateButtonClaim, "PopupTournamentStateButtonClaim" },
        { UIShowSource.PopupTournamentStateButtonRewards, "PopupTournamentStateButtonRewards" },
        { UIShowSource.PopupTournamentUserNameButtonConfirm, "PopupTournamentUserNameButtonConfirm" },
        { UIShowSource.PopupVideoVIPButtonClaim, "PopupVideoVIPButtonClaim" },
        { UIShowSource.PopupVideoIncentButtonClaim, "PopupVideoIncentButtonClaim" },
        { UIShowSource.ScreenAchievementsButtonStats, "ScreenAchievementsButtonStats" },
        { UIShowSource.ScreebAdvisorCollectionButtonGetMore, "ScreebAdvisorCollectionButtonGetMore" },
        { UIShowSource.ScreenAdvisorSelectionButtonGetMore, "ScreenAdvisorSelectionButtonGetMore" },
        { UIShowSource.ScreenAdvisorSelectionButtonPreset, "ScreenAdvisorSelectionButtonPreset" },
        { UIShowSource.ScreenFacebookInboxButtonCrateKey, "ScreenFacebookInboxButtonCrateKey" },
        { UIShowSource.ScreenFestivalLauncherButtonAdvisorGacha, "ScreenFestivalLauncherButtonAdvisorGacha" },
        { UIShowSource.ScreenFestivalLauncherButtonCurrencyFestival, "ScreenFestivalLauncherButtonCurrencyFestival" },
        { UIShowSource.ScreenFestivalLauncherButtonFestivalCrates, "ScreenFestivalLauncherButtonFestivalCrates" },
        { UIShowSource.ScreenFestivalLauncherButtonObjectives, "ScreenFestivalLauncherButtonObjectives" },
        { UIShowSource.ScreenFestivalLauncherButtonProduct, "ScreenFestivalLauncherButtonProduct" },
        { UIShowSource.ScreenFestivalLauncherButtonRewardCrates, "ScreenFestivalLauncherButtonRewardCrates" },
        { UIShowSource.ScreenFestivalObjectivesButtonCurrencyFestival, "ScreenFestivalObjectivesButtonCurrencyFestival" },
        { UIShowSource.ScreenFestivalObjectivesButtonLauncher, "ScreenFestivalObjectivesButtonLauncher" },
        { UIShowSource.ScreenFestivalObjectivesButtonWatch, "ScreenFestivalObjectivesButtonWatch" },
        { UIShowSource.ScreenFortuneWheelButtonCollect, "ScreenFortuneWheelButtonCollect" },
        { UIShowSource.ScreenFortuneWheelButtonWatch, "ScreenFortuneWheelButtonWatch" },
        { UIShowSource.ScreenGoldEmpireButtonCurrencyGoldEmpire, "ScreenGoldEmpireButtonCurrencyGoldEmpire" },
        { UIShowSource.ScreenManager, "ScreenManager" },
        { UIShowSource.ScreenMenuButtonAchievements, "ScreenMenuButtonAchievements" },
        { UIShowSource.ScreenMenuButtonAdvisorGacha, "ScreenMenuButtonAdvisorGacha" },
        { UIShowSource.ScreenMenuButtonFortuneWheel, "ScreenMenuButtonFortuneWheel" },
        { UIShowSource.ScreenMenuButtonGoldEmpire, "ScreenMenuButtonGoldEmpire" },
        { UIShowSource.ScreenMenuButtonPrestige, "ScreenMenuButtonPrestige" },
        { UIShowSource.ScreenMenuButtonQuests, "ScreenMenuButtonQuests" },
        { UIShowSource.ScreenMenuButtonQuit, "ScreenMenuButtonQuit" },
        { UIShowSource.ScreenMenuButtonRewardCrates, "ScreenMenuButtonRewardCrates" },
        { UIShowSource.ScreenMenuButtonSettings, "ScreenMenuButtonSettings" },
        { UIShowSource.ScreenMenuButtonShop, "ScreenMenuButtonShop" },
        { UIShowSource.ScreenMenuButtonTapjoy, "ScreenMenuButtonTapjoy" },
        { UIShowSource.ScreenPrestigeButtonPrestige, "ScreenPrestigeButtonPrestige" },
        { UIShowSource.ScreenQuestsButtonCollect, "ScreenQuestsButtonCollect" },
        { UIShowSource.ScreenQuestsButtonCompleteNow, "ScreenQuestsButtonCompleteNow" },
        { UIShowSource.ScreenQuestsButtonRefresh, "ScreenQuestsButtonRefresh" },
        { UIShowSource.ScreenRewardCratesButtonCrateKey, "ScreenRewardCratesButtonCrateKey" },
        { UIShowSource.ScreenRewardCratesButtonIronSource, "ScreenRewardCratesButtonIronSource" },
        { UIShowSource.ScreenRewardCratesButtonInvite, "ScreenRewardCratesButtonInvite" },
        { UIShowSource.ScreenSettingsButtonCloudLoad, "ScreenSettingsButtonCloudLoad" },
        { UIShowSource.ScreenSettingsButtonCloudSave, "ScreenSettingsButtonCloudSave" },
        { UIShowSource.ScreenSettingsButtonFacebook, "ScreenSettingsButtonFacebook" },
        { UIShowSource.ScreenSettingsButtonFeedback, "ScreenSettingsButtonFeedback" },
        { UIShowSource.ScreenSettingsButtonQuit, "ScreenSettingsButtonQuit" },
        { UIShowSource.ScreenShopButtonCurrencyPremium, "ScreenShopButtonCurrencyPremium" },
        { UIShowSource.ScreenShopButtonVIP, "ScreenShopButtonVIP" },
        { UIShowSource.ScreenStatsButtonAchievements, "ScreenStatsButtonAchievements" },
        { UIShowSource.ScreenTournamentLauncherButtonAdvisors, "ScreenTournamentLauncherButtonAdvisors" },
        { UIShowSource.ScreenTournamentLauncherButtonEnroll, "ScreenTournamentLauncherButtonEnroll" },
        { UIShowSource.ScreenTournamentLauncherButtonRewards, "ScreenTournamentLauncherButtonRewards" },
        { UIShowSource.ScreenTournamentLeaderboardButtonAdvisors, "ScreenTournamentLeaderboardButtonAdvisors" },
        { UIShowSource.ScreenTournamentLeaderboardButtonRewards, "ScreenTournamentLeaderboardButtonRewards" },
        { UIShowSource.ScreenTournamentRewardsButtonAdvisors, "ScreenTournamentRewardsButtonAdvisors" },
        { UIShowSource.ToastAchievement, "ToastAchievement" },
        { UIShowSource.ToastAdvisorGacha, "ToastAdvisorGacha" },
        { UIShowSource.ToastAdvisorGachaSale, "ToastAdvisorGachaSale" },
        { UIShowSource.ToastAssetBundle, "ToastAssetBundle" },
        { UIShowSource.ToastCrossPromo, "ToastCrossPromo" },
        { UIShowSource.ToastCurrencyPremiumSubscriptionCollect, "ToastCurrencyPremiumSubscriptionCollect" },
        { UIShowSource.ToastCurrencyPremiumSubscriptionOffer, "ToastCurrencyPremiumSubscriptionOffer" },
        { UIShowSource.ToastDailyGift, "ToastDailyGift" },
        { UIShowSource.ToastFortuneWheel, "ToastFortuneWheel" },
        { UIShowSource.ToastFestivalOffer, "ToastFestivalOffer" },
        { UIShowSource.ToastFestivalReward, "ToastFestivalReward" },
        { UIShowSource.ToastFestivalTimer, "ToastFestivalTimer" },
        { UIShowSource.ToastGoldEmpire, "ToastGoldEmpire" },
        { UIShowSource.ToastLuckyEvent, "ToastLuckyEvent" },
        { UIShowSource.ToastInbox, "ToastInbox" },
        { UIShowSource.ToastMidasTap, "ToastMidasTap" },
        { UIShowSource.ToastPrestige, "ToastPrestige" },
        { UIShowSource.ToastProductCoupon, "ToastProductCoupon" },
        { UIShowSource.ToastProfitBoost, "ToastProfitBoost" },
        { UIShowSource.ToastQuest, "ToastQuest" },
        { UIShowSource.ToastQuestsAvailable, "ToastQuestsAvailable" },
        { UIShowSource.ToastShopOffer, "ToastShopOffer" },
        { UIShowSource.ToastShopPackStatus, "ToastShopPackStatus" },
        { UIShowSource.ToastStarterPack, "ToastStarterPack" },
        { UIShowSource.ToastTournamentTimer, "ToastTournamentTimer" },
        { UIShowSource.ToastVIPStatus, "ToastVIPStatus" },
        { UIShowSource.ToastVIPVideo, "ToastVIPVideo" },
        { UIShowSource.Tutorial, "Tutorial" },
        { UIShowSource.UIBaseButtonFacebookConnect, "UIBaseButtonFacebookConnect" },
        { UIShowSource.UIBaseButtonFacebookInbox, "UIBaseButtonFacebookInbox" },
        { UIShowSource.UIBaseButtonFacebookRequest, "UIBaseButtonFacebookRequest" },
        { UIShowSource.UIBaseButtonGameSocial, "UIBaseButtonGameSocial" },
        { UIShowSource.UIManager, "UIManager" },
        { UIShowSource.WidgetAdvisorSlot, "WidgetAdvisorSlot" },
        { UIShowSource.WidgetScrollableFestivalObjectiveButtonAdvisor, "WidgetScrollableFestivalObjectiveButtonAdvisor" },
        { UIShowSource.WidgetFestivalSubObjectiveButtonClaim, "WidgetFestivalSubObjectiveButtonClaim" },
        { UIShowSource.WidgetGoldEmpireFranchiseButtonPalette, "WidgetGoldEmpireFranchiseButtonPalette" },
        { UIShowSource.WidgetGoldEmpireFranchiseButtonPurchase, "WidgetGoldEmpireFranchiseButtonPurchase" },
        { UIShowSource.WidgetGoldEmpireFranchiseButtonUpgrade, "WidgetGoldEmpireFranchiseButtonUpgrade" },
        { UIShowSource.WidgetMapBuildingInfoButtonPalette, "WidgetMapBuildingInfoButtonPalette" },
        { UIShowSource.WidgetMapBuildingInfoButtonPurchase, "WidgetMapBuildingInfoButtonPurchase" },
        { UIShowSource.WidgetMapBuildingInfoButtonUpgrade, "WidgetMapBuildingInfoButtonUpgrade" },
        { UIShowSource.WidgetMapSocket, "WidgetMapSocket" },
        { UIShowSource.WidgetProductAdvisorGachaSpinBronze, "WidgetProductAdvisorGachaSpinBronze" },
        { UIShowSource.WidgetProductAdvisorGachaSpinSilver, "WidgetProductAdvisorGachaSpinSilver" },
        { UIShowSource.WidgetProductAdvisorGachaSpinGold, "WidgetProductAdvisorGachaSpinGold" },
        { UIShowSource.WidgetProductFestivalCrateBronze, "WidgetProductFestivalCrateBronze" },
        { UIShowSource.WidgetProductFestivalCrateSilver, "WidgetProductFestivalCrateSilver" },
        { UIShowSource.WidgetProductFestivalCrateGold, "WidgetProductFestivalCrateGold" },
        { UIShowSource.WidgetProductIAPCurrencyPremiumA, "WidgetProductIAPCurrencyPremiumA" },
        { UIShowSource.WidgetProductIAPOne, "WidgetProductIAPOne" },
        { UIShowSource.WidgetProductIAPTwo, "WidgetProductIAPTwo" },
        { UIShowSource.WidgetProductIAPThree, "WidgetProductIAPThree" },
        { UIShowSource.WidgetProductIAPFour, "WidgetProductIAPFour" },
        { UIShowSource.WidgetProductIAPFive, "WidgetProductIAPFive" },
        { UIShowSource.WidgetProductIAPSix, "WidgetProductIAPSix" },
        { UIShowSource.WidgetProductIAPSeven, "WidgetProductIAPSeven" },
        { UIShowSource.WidgetProductIAPEight, "WidgetProductIAPEight" },
        { UIShowSource.WidgetProductIAPDiscountThree, "WidgetProductIAPDiscountThree" },
        { UIShowSource.WidgetProductIAPDiscountFour, "WidgetProductIAPDiscountFour" },
        { UIShowSource.WidgetProductIAPDiscountFive, "WidgetProductIAPDiscountFive" },
        { UIShowSource.WidgetProductIAPDiscountSix, "WidgetProductIAPDiscountSix" },
        { UIShowSource.WidgetProductIAPDiscountSeven, "WidgetProductIAPDiscountSeven" },
        { UIShowSource.WidgetProductIAPDiscountEight, "WidgetProductIAPDiscountEight" },
        { UIShowSource.WidgetProductIAPStarterPackOnePriceA, "WidgetProductIAPStarterPackOnePriceA" },
        { UIShowSource.WidgetProductIAPStarterPackOnePriceB, "WidgetProductIAPStarterPackOnePriceB" },
        { UIShowSource.WidgetProductIAPStarterPackOnePriceC, "WidgetProductIAPStarterPackOnePriceC" },
        { UIShowSource.WidgetProductIAPStarterPackOnePriceD, "WidgetProductIAPStarterPackOnePriceD" },
        { UIShowSource.WidgetProductIAPStarterPackTwoPriceA, "WidgetProductIAPStarterPackTwoPriceA" },
        { UIShowSource.WidgetProductIAPStarterPackTwoPriceB, "WidgetProductIAPStarterPackTwoPriceB" },
        { UIShowSource.WidgetProductIAPStarterPackTwoPriceC, "WidgetProductIAPStarterPackTwoPriceC" },
        { UIShowSource.WidgetProductIAPStarterPackTwoPriceD, "WidgetProductIAPStarterPackTwoPriceD" },
        { UIShowSource.WidgetProductIAPStarterPackThreePriceA, "WidgetProductIAPStarterPackThreePriceA" },
        { UIShowSource.WidgetProductIAPStarterPackThreePriceB, "WidgetProductIAPStarterPackThreePriceB" },
        { UIShowSource.WidgetProductIAPStarterPackThreePriceC, "WidgetProductIAPStarterPackThreePriceC" },
        { UIShowSource.WidgetProductIAPStarterPackThreePriceD, "WidgetProductIAPStarterPackThreePriceD" },
        { UIShowSource.WidgetProductIAPStarterPackFourPriceA, "WidgetProductIAPStarterPackFourPriceA" },
        { UIShowSource.WidgetProductIAPStarterPackFourPriceB, "WidgetProductIAPStarterPackFourPriceB" },
        { UIShowSource.WidgetProductIAPStarterPackFourPriceC, "WidgetProductIAPStarterPackFourPriceC" },
        { UIShowSource.WidgetProductIAPStarterPackFourPriceD, "WidgetProductIAPStarterPackFourPriceD" },
        { UIShowSource.WidgetProductIAPStarterPackFivePriceA, "WidgetProductIAPStarterPackFivePriceA" },
        { UIShowSource.WidgetProductIAPStarterPackFivePriceB, "WidgetProductIAPStarterPackFivePriceB" },
        { UIShowSource.WidgetProductIAPStarterPackFivePriceC, "WidgetProductIAPStarterPackFivePriceC" },
        { UIShowSource.WidgetProductIAPStarterPackFivePriceD, "WidgetProductIAPStarterPackFivePriceD" },
        { UIShowSource.WidgetProductIAPStarterPackSixPriceA, "WidgetProductIAPStarterPackSixPriceA" },
        { UIShowSource.WidgetProductIAPStarterPackSixPriceB, "WidgetProductIAPStarterPackSixPriceB" },
        { UIShowSource.WidgetProductIAPStarterPackSixPriceC, "WidgetProductIAPStarterPackSixPriceC" },
        { UIShowSource.WidgetProductIAPStarterPackSixPriceD, "WidgetProductIAPStarterPackSixPriceD" },
        { UIShowSource.WidgetProductIAPStarterPackSevenPriceA, "WidgetProductIAPStarterPackSevenPriceA" },
        { UIShowSource.WidgetProductIAPStarterPackSevenPriceB, "WidgetProductIAPStarterPackSevenPriceB" },
        { UIShowSource.WidgetProductIAPStarterPackSevenPriceC, "WidgetProductIAPStarterPackSevenPriceC" },
        { UIShowSource.WidgetProductIAPStarterPackSevenPriceD, "WidgetProductIAPStarterPackSevenPriceD" },
        { UIShowSource.WidgetProductIAPStarterPackEightPriceA, "WidgetProductIAPStarterPackEightPriceA" },
        { UIShowSource.WidgetProductIAPStarterPackEightPriceB, "WidgetProductIAPStarterPackEightPriceB" },
        { UIShowSource.WidgetProductIAPStarterPackEightPriceC, "WidgetProductIAPStarterPackEightPriceC" },
        { UIShowSource.WidgetProductIAPStarterPackEightPriceD, "WidgetProductIAPStarterPackEightPriceD" },
        { UIShowSource.WidgetProductIAPStarterPackNinePriceA, "WidgetProductIAPStarterPackNinePriceA" },
        { UIShowSource.WidgetProductIAPStarterPackNinePriceB, "WidgetProductIAPStarterPackNinePriceB" },
        { UIShowSource.WidgetProductIAPStarterPackNinePriceC, "WidgetProductIAPStarterPackNinePriceC" },
        { UIShowSource.WidgetProductIAPStarterPackNinePriceD, "WidgetProductIAPStarterPackNinePriceD" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroA, "WidgetProductIAPPackTierZeroPriceZeroA" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroB, "WidgetProductIAPPackTierZeroPriceZeroB" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroC, "WidgetProductIAPPackTierZeroPriceZeroC" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroD, "WidgetProductIAPPackTierZeroPriceZeroD" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroE, "WidgetProductIAPPackTierZeroPriceZeroE" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroF, "WidgetProductIAPPackTierZeroPriceZeroF" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroG, "WidgetProductIAPPackTierZeroPriceZeroG" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroH, "WidgetProductIAPPackTierZeroPriceZeroH" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceZeroI, "WidgetProductIAPPackTierZeroPriceZeroI" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneA, "WidgetProductIAPPackTierZeroPriceOneA" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneB, "WidgetProductIAPPackTierZeroPriceOneB" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneC, "WidgetProductIAPPackTierZeroPriceOneC" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneD, "WidgetProductIAPPackTierZeroPriceOneD" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneE, "WidgetProductIAPPackTierZeroPriceOneE" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneF, "WidgetProductIAPPackTierZeroPriceOneF" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneG, "WidgetProductIAPPackTierZeroPriceOneG" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneH, "WidgetProductIAPPackTierZeroPriceOneH" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceOneI, "WidgetProductIAPPackTierZeroPriceOneI" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoA, "WidgetProductIAPPackTierZeroPriceTwoA" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoB, "WidgetProductIAPPackTierZeroPriceTwoB" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoC, "WidgetProductIAPPackTierZeroPriceTwoC" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoD, "WidgetProductIAPPackTierZeroPriceTwoD" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoE, "WidgetProductIAPPackTierZeroPriceTwoE" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoF, "WidgetProductIAPPackTierZeroPriceTwoF" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoG, "WidgetProductIAPPackTierZeroPriceTwoG" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoH, "WidgetProductIAPPackTierZeroPriceTwoH" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceTwoI, "WidgetProductIAPPackTierZeroPriceTwoI" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeA, "WidgetProductIAPPackTierZeroPriceThreeA" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeB, "WidgetProductIAPPackTierZeroPriceThreeB" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeC, "WidgetProductIAPPackTierZeroPriceThreeC" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeD, "WidgetProductIAPPackTierZeroPriceThreeD" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeE, "WidgetProductIAPPackTierZeroPriceThreeE" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeF, "WidgetProductIAPPackTierZeroPriceThreeF" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeG, "WidgetProductIAPPackTierZeroPriceThreeG" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeH, "WidgetProductIAPPackTierZeroPriceThreeH" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceThreeI, "WidgetProductIAPPackTierZeroPriceThreeI" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourA, "WidgetProductIAPPackTierZeroPriceFourA" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourB, "WidgetProductIAPPackTierZeroPriceFourB" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourC, "WidgetProductIAPPackTierZeroPriceFourC" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourD, "WidgetProductIAPPackTierZeroPriceFourD" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourE, "WidgetProductIAPPackTierZeroPriceFourE" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourF, "WidgetProductIAPPackTierZeroPriceFourF" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourG, "WidgetProductIAPPackTierZeroPriceFourG" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourH, "WidgetProductIAPPackTierZeroPriceFourH" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFourI, "WidgetProductIAPPackTierZeroPriceFourI" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveA, "WidgetProductIAPPackTierZeroPriceFiveA" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveB, "WidgetProductIAPPackTierZeroPriceFiveB" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveC, "WidgetProductIAPPackTierZeroPriceFiveC" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveD, "WidgetProductIAPPackTierZeroPriceFiveD" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveE, "WidgetProductIAPPackTierZeroPriceFiveE" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveF, "WidgetProductIAPPackTierZeroPriceFiveF" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveG, "WidgetProductIAPPackTierZeroPriceFiveG" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveH, "WidgetProductIAPPackTierZeroPriceFiveH" },
        { UIShowSource.WidgetProductIAPPackTierZeroPriceFiveI, "WidgetProductIAPPackTierZeroPriceFiveI" },
        { UIShowSource.WidgetProductIAPPackTierOneA, "WidgetProductIAPPackTierOneA" },
        { UIShowSource.WidgetProductIAPPackTierOneB, "WidgetProductIAPPackTierOneB" },
        { UIShowSource.WidgetProductIAPPackTierOneC, "WidgetProductIAPPackTierOneC" },
        { UIShowSource.WidgetProductIAPPackTierOneD, "WidgetProductIAPPackTierOneD" },
        { UIShowSource.WidgetProductIAPPackTierOneE, "WidgetProductIAPPackTierOneE" },
        { UIShowSource.WidgetProductIAPPackTierOneF, "WidgetProductIAPPackTierOneF" },
        { UIShowSource.WidgetProductIAPPackTierOneG, "WidgetProductIAPPackTierOneG" },
        { UIShowSource.WidgetProductIAPPackTierOneH, "WidgetProductIAPPackTierOneH" },
        { UIShowSource.WidgetProductIAPPackTierOneI, "WidgetProductIAPPackTierOneI" },
        { UIShowSource.WidgetProductIAPPackTierOneJ, "WidgetProductIAPPackTierOneJ" },
        { UIShowSource.WidgetProductIAPPackTierOneK, "WidgetProductIAPPackTierOneK" },
        { UIShowSource.WidgetProductIAPPackTierTwoA, "WidgetProductIAPPackTierTwoA" },
        { UIShowSource.WidgetProductIAPPackTierTwoB, "WidgetProductIAPPackTierTwoB" },
        { UIShowSource.WidgetProductIAPPackTierTwoC, "WidgetProductIAPPackTierTwoC" },
        { UIShowSource.WidgetProductIAPPackTierTwoD, "WidgetProductIAPPackTierTwoD" },
        { UIShowSource.WidgetProductIAPPackTierTwoE, "WidgetProductIAPPackTierTwoE" },
        { UIShowSource.WidgetProductIAPPackTierTwoF, "WidgetProductIAPPackTierTwoF" },
        { UIShowSource.WidgetProductIAPPackTierTwoG, "WidgetProductIAPPackTierTwoG" },
        { UIShowSource.WidgetProductIAPPackTierTwoH, "WidgetProductIAPPackTierTwoH" },
        { UIShowSource.WidgetProductIAPPackTierTwoI, "WidgetProductIAPPackTierTwoI" },
        { UIShowSource.WidgetProductIAPPackTierTwoJ, "WidgetProductIAPPackTierTwoJ" },
        { UIShowSource.WidgetProductIAPPackTierTwoK, "WidgetProductIAPPackTierTwoK" },
        { UIShowSource.WidgetProductIAPPackTierTwoL, "WidgetProductIAPPackTierTwoL" },
        { UIShowSource.WidgetProductIAPPackTierThreeA, "WidgetProductIAPPackTierThreeA" },
        { UIShowSource.WidgetProductIAPPackTierThreeB, "WidgetProductIAPPackTierThreeB" },
        { UIShowSource.WidgetProductIAPPackTierThreeC, "WidgetProductIAPPackTierThreeC" },
        { UIShowSource.WidgetProductIAPPackTierThreeD, "WidgetProductIAPPackTierThreeD" },
        { UIShowSource.WidgetProductIAPPackTierThreeE, "WidgetProductIAPPackTierThreeE" },
        { UIShowSource.WidgetProductIAPPackTierThreeF, "WidgetProductIAPPackTierThreeF" },
        { UIShowSource.WidgetProductIAPPackTierThreeG, "WidgetProductIAPPackTierThreeG" },
        { UIShowSource.WidgetProductIAPPackTierThreeH, "WidgetProductIAPPackTierThreeH" },
        { UIShowSource.WidgetProductIAPPackTierThreeI, "WidgetProductIAPPackTierThreeI" },
        { UIShowSource.WidgetProductIAPPackTierThreeJ, "WidgetProductIAPPackTierThreeJ" },
        { UIShowSource.WidgetProductIAPPackTierThreeK, "WidgetProductIAPPackTierThreeK" },
        { UIShowSource.WidgetProductIAPPackTierFourA, "WidgetProductIAPPackTierFourA" },
        { UIShowSource.WidgetProductIAPPackTierFourB, "WidgetProductIAPPackTierFourB" },
        { UIShowSource.WidgetProductIAPPackTierFourC, "WidgetProductIAPPackTierFourC" },
        { UIShowSource.WidgetProductIAPPackTierFourD, "WidgetProductIAPPackTierFourD" },
        { UIShowSource.WidgetProductIAPPackTierFourE, "WidgetProductIAPPackTierFourE" },
        { UIShowSource.WidgetProductIAPPackTierFourF, "WidgetProductIAPPackTierFourF" },
        { UIShowSource.WidgetProductIAPPackTierFourG, "WidgetProductIAPPackTierFourG" },
        { UIShowSource.WidgetProductIAPPackTierFourH, "WidgetProductIAPPackTierFourH" },
        { UIShowSource.WidgetProductIAPPackTierFourI, "WidgetProductIAPPackTierFourI" },
        { UIShowSource.WidgetProductIAPPackTierFourJ, "WidgetProductIAPPackTierFourJ" },
        { UIShowSource.WidgetProductIAPPackTierFourK, "WidgetProductIAPPackTierFourK" },
        { UIShowSource.WidgetProductIAPPackTierFiveA, "WidgetProductIAPPackTierFiveA" },
        { UIShowSource.WidgetProductIAPPackTierFiveB, "WidgetProductIAPPackTierFiveB" },
        { UIShowSource.WidgetProductIAPPackTierFiveC, "WidgetProductIAPPackTierFiveC" },
        { UIShowSource.WidgetProductIAPPackTierFiveD, "WidgetProductIAPPackTierFiveD" },
        { UIShowSource.WidgetProductIAPPackTierFiveE, "WidgetProductIAPPackTierFiveE" },
        { UIShowSource.WidgetProductIAPPackTierFiveF, "WidgetProductIAPPackTierFiveF" },
        { UIShowSource.WidgetProductIAPPackTierFiveG, "WidgetProductIAPPackTierFiveG" },
        { UIShowSource.WidgetProductIAPPackTierFiveH, "WidgetProductIAPPackTierFiveH" },
        { UIShowSource.WidgetProductIAPPackTierFiveI, "WidgetProductIAPPackTierFiveI" },
        { UIShowSource.WidgetProductIAPPackTierFiveJ, "WidgetProductIAPPackTierFiveJ" },
        { UIShowSource.WidgetProductIAPPackTierFiveK, "WidgetProductIAPPackTierFiveK" },
        { UIShowSource.WidgetProductIAPPackTierSixA, "WidgetProductIAPPackTierSixA" },
        { UIShowSource.WidgetProductIAPPackTierSixB, "WidgetProductIAPPackTierSixB" },
        { UIShowSource.WidgetProductIAPPackTierSixC, "WidgetProductIAPPackTierSixC" },
        { UIShowSource.WidgetProductIAPPackTierSixD, "WidgetProductIAPPackTierSixD" },
        { UIShowSource.WidgetProductIAPPackTierSixE, "WidgetProductIAPPackTierSixE" },
        { UIShowSource.WidgetProductIAPPackTierSixF, "WidgetProductIAPPackTierSixF" },
        { UIShowSource.WidgetProductIAPPackTierSixG, "WidgetProductIAPPackTierSixG" },
        { UIShowSource.WidgetProductIAPPackTierSixH, "WidgetProductIAPPackTierSixH" },
        { UIShowSource.WidgetProductIAPPackTierSixI, "WidgetProductIAPPackTierSixI" },
        { UIShowSource.WidgetProductIAPPackTierSixJ, "WidgetProductIAPPackTierSixJ" },
        { UIShowSource.WidgetProductIAPPackTierSixK, "WidgetProductIAPPackTierSixK" },
        { UIShowSource.WidgetProductIAPPackTierSixL, "WidgetProductIAPPackTierSixL" },
        { UIShowSource.WidgetProductPlayerResourceGoldEmpireSoft, "WidgetProductPlayerResourceGoldEmpireSoft" },
        { UIShowSource.WidgetProductPlayerResourceGoldEmpirePremiumOne, "WidgetProductPlayerResourceGoldEmpirePremiumOne" },
        { UIShowSource.WidgetProductPlayerResourceGoldEmpirePremiumTwo, "WidgetProductPlayerResourceGoldEmpirePremiumTwo" },
        { UIShowSource.WidgetProductRewardCrateBronze, "WidgetProductRewardCrateBronze" },
        { UIShowSource.WidgetProductRewardCrateSilver, "WidgetProductRewardCrateSilver" },
        { UIShowSource.WidgetProductRewardCrateGold, "WidgetProductRewardCrateGold" },
        { UIShowSource.WidgetProductShopAdvisorOne, "WidgetProductShopAdvisorOne" },
        { UIShowSource.WidgetProductShopAdvisorTwo, "WidgetProductShopAdvisorTwo" },
        { UIShowSource.WidgetProductShopAdvisorThree, "WidgetProductShopAdvisorThree" },
        { UIShowSource.WidgetProductShopAdvisorFour, "WidgetProductShopAdvisorFour" },
        { UIShowSource.WidgetProductShopAdvisorFive, "WidgetProductShopAdvisorFive" },
        { UIShowSource.WidgetProductShopAdvisorSix, "WidgetProductShopAdvisorSix" },
        { UIShowSource.WidgetProductShopCurrencySoftOne, "WidgetProductShopCurrencySoftOne" },
        { UIShowSource.WidgetProductShopCurrencySoftTwo, "WidgetProductShopCurrencySoftTwo" },
        { UIShowSource.WidgetProductShopIncomeMultiplierOne, "WidgetProductShopIncomeMultiplierOne" },
        { UIShowSource.WidgetProductShopIncomeMultiplierTwo, "WidgetProductShopIncomeMultiplierTwo" },
        { UIShowSource.WidgetProductShopMidasTap, "WidgetProductShopMidasTap" },
        { UIShowSource.WidgetProductShopPrestige, "WidgetProductShopPrestige" },
        { UIShowSource.WidgetScrollableAdvisorCollection, "WidgetScrollableAdvisorCollection" },
        { UIShowSource.WidgetScrollableGoldEmpireKingdomButtonAdvisor, "WidgetScrollableGoldEmpireKingdomButtonAdvisor" },
        { UIShowSource.WidgetScrollableGoldEmpireKingdomButtonClaim, "WidgetScrollableGoldEmpireKingdomButtonClaim" },
        { UIShowSource.WidgetScrollableFestivalObjectiveButtonClaim, "WidgetScrollableFestivalObjectiveButtonClaim" },
        { UIShowSource.WidgetTournamentRewardButtonClaim, "WidgetTournamentRewardButtonClaim" },
    };

    /// <summary>
    /// Pads every table in this class. It must run once before any lookup that relies on every enum
    /// value having an entry; before that, an unlisted value throws KeyNotFoundException when
    /// indexed. A new table added to this class also needs its own call here, or it is never
    /// padded.
    /// </summary>
    public static void setup()
    {
        // Every call passes the same placeholder "NULL" and replace: true, so all tables treat
        // unlisted values the same way. An unlabelled value therefore reads "NULL" in every table,
        // whatever enum it came from.
        GameHelperTycoon.pad_missing_enums(ADVISOR_RARITY, "NULL", replace: true);
        // Each call is a separate statement. If one throws, the exception leaves setup at that
        // point, and every table from there down keeps only its literal entries, while the tables
        // above it have already been handed over. ADVISOR_SOURCE, with eleven literal entries, is
        // the second table in this sequence.
        GameHelperTycoon.pad_missing_enums(ADVISOR_SOURCE, "NULL", replace: true);
        // Each call passes exactly one dictionary, so nothing here copies labels from one table to
        // another. ADVISOR_SOURCE and ADVISOR_UNLOCK_TYPE both list Tournament and Tutorial, yet
        // each gets those labels only from its own initializer. ADVISOR_UNLOCK_TYPE starts with 29
        // literal entries: five plain values plus twelve festival pairs, 5 + 12 × 2.
        GameHelperTycoon.pad_missing_enums(ADVISOR_UNLOCK_TYPE, "NULL", replace: true);
        // The fields are readonly, and a Dictionary is a reference type passed here by value. The
        // call can act on this dictionary's contents but cannot replace the field with another
        // instance, so every reader of ASPECT_RATIO keeps seeing the same object. ASPECT_RATIO
        // starts with three literal entries.
        GameHelperTycoon.pad_missing_enums(ASPECT_RATIO, "NULL", replace: true);
        // ASSET_BUNDLE_TYPE is handed over with its fourteen literal entries. No literal label
        // anywhere in this class is the text "NULL". When that text is found in this or any other
        // table, it never came from an initializer.
        GameHelperTycoon.pad_missing_enums(ASSET_BUNDLE_TYPE, "NULL", replace: true);
        // Before this call, BANNER_AD_VARIANT.Count is 1, and TryGetValue succeeds only for
        // BannerAdVariant.IAP. Code that may run before setup can use TryGetValue instead of the
        // indexer and get false rather than an exception for every other value.
        GameHelperTycoon.pad_missing_enums(BANNER_AD_VARIANT, "NULL", replace: true);
        // BUILDING_TYPE goes in with three literal keys: Invalid, Franchise and House. "Franchise"
        // is also a PLAYER_RESOURCE_SOURCE label, but the two dictionaries are passed in different
        // calls and share no storage, so editing one leaves the other's text as written.
        GameHelperTycoon.pad_missing_enums(BUILDING_TYPE, "NULL", replace: true);
        // The named argument replace: true is written out on every call, so each line sets it for
        // its own table. Changing it on one line alters the call for that table only, and the
        // tables would then no longer all be handled alike. COUPON_SOURCE starts with five literal
        // entries.
        GameHelperTycoon.pad_missing_enums(COUPON_SOURCE, "NULL", replace: true);
        // COUPON_TYPE goes in with three literal keys. The placeholder is a string literal, so
        // every call passes the same "NULL" text. Comparing a stored label with that literal by
        // ordinary string equality works whichever call put it there.
        GameHelperTycoon.pad_missing_enums(COUPON_TYPE, "NULL", replace: true);
        // DECORATION_TYPE is handed over with 22 literal entries. They are grouped by prefix
        // (AdvisorGacha, Crate, PopupFestivalCrates, Screen, Display) alongside single names such
        // as Banner, Currency, Outfit and Product. The grouping exists only in the text; the
        // dictionary is flat and each key is looked up on its own.
        GameHelperTycoon.pad_missing_enums(DECORATION_TYPE, "NULL", replace: true);
        // FEATURE_INFO_TYPE, with seven literal keys, and FEATURE_STATE in the next call are
        // separate tables for separate enums. This class holds nothing that pairs a feature's info
        // type with its state, so keeping the two consistent is up to the code that uses them.
        GameHelperTycoon.pad_missing_enums(FEATURE_INFO_TYPE, "NULL", replace: true);
        // setup only hands existing tables along, so running it needs no game state. Its one
        // precondition, that the static fields already hold their literal entries, is met because
        // reading a static field of this class runs the field initializers first. FEATURE_STATE
        // starts with five literal entries.
        GameHelperTycoon.pad_missing_enums(FEATURE_STATE, "NULL", replace: true);
        // The key type here is the nested enum FestivalProductProgression.Delta. It goes through
        // the same call as top-level enum tables, because to the call this is just another
        // Dictionary with an enum key and string values. The table starts with three literal
        // entries.
        GameHelperTycoon.pad_missing_enums(FESTIVAL_PRODUCT_PROGRESSION_DELTA, "NULL", replace: true);
        // FESTIVAL_TYPE goes in with thirteen literal keys, Invalid plus twelve festivals.
        // ADVISOR_UNLOCK_TYPE, ASSET_BUNDLE_TYPE and PLAYER_RESOURCE_TYPE, handed over in other
        // calls, list the same twelve festivals. setup does not compare these tables, so they
        // agree only as long as they are edited together.
        GameHelperTycoon.pad_missing_enums(FESTIVAL_TYPE, "NULL", replace: true);
        // FRANCHISE_CATEGORY has seven literal keys, and FRANCHISE_TYPE, passed next, has more
        // than seventy. This class holds no mapping from a franchise type to its category. The two
        // tables only translate values to text, each for its own enum.
        GameHelperTycoon.pad_missing_enums(FRANCHISE_CATEGORY, "NULL", replace: true);
        // Only PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT and UI_SHOW_SOURCE start with more entries
        // than FRANCHISE_TYPE. Its labels keep unusual capitals exactly, such as "NASTAPExchange",
        // "EZMoneyHedgeFund" and "BANANASDAQ", so a default string comparison against
        // "NastapExchange" or "BananaSdaq" fails.
        GameHelperTycoon.pad_missing_enums(FRANCHISE_TYPE, "NULL", replace: true);
        // INTERSTITIAL_PLACEMENT goes in with seventeen literal keys and no Invalid. Five of its
        // labels end in Dismiss and three start with LuckyEvent. These groups exist only in the
        // text; each placement is an independent key.
        GameHelperTycoon.pad_missing_enums(INTERSTITIAL_PLACEMENT, "NULL", replace: true);
        // KINGDOM_TYPE goes in with 22 literal keys. "MotoCity" and "CapitalistHill" are labels
        // both here and in FESTIVAL_TYPE, for KingdomType and FestivalType keys respectively. The
        // identical text does not link a kingdom to a festival anywhere in this class.
        GameHelperTycoon.pad_missing_enums(KINGDOM_TYPE, "NULL", replace: true);
        // Both lineage tables are padded separately. A value missing from only one of them gets
        // the placeholder in that one while keeping its real label in the other.
        GameHelperTycoon.pad_missing_enums(LINEAGE_TYPE, "NULL", replace: true);
        // DEPRECATED_LINEAGE_TYPE is handed over exactly like LINEAGE_TYPE. Its four literal
        // labels all begin with "LineageType", while the current table's labels do not. That
        // prefix tells which of the two tables produced a lineage label, and the placeholder
        // "NULL" has neither form.
        GameHelperTycoon.pad_missing_enums(DEPRECATED_LINEAGE_TYPE, "NULL", replace: true);
        // LUCKY_EVENT_DOUBLING has three literal keys, one of them labelled "None". "None" and the
        // placeholder "NULL" are different strings, so a test for "None" finds only
        // LuckyEventDoubling.None and never matches the placeholder.
        GameHelperTycoon.pad_missing_enums(LUCKY_EVENT_DOUBLING, "NULL", replace: true);
        // Six of LUCKY_EVENT_TYPE's twelve literal labels start with Token. Two others,
        // CurrencySoft and TapCrit, equal the suffixes of the PERK_TYPE labels
        // LuckyEventCurrencySoft and LuckyEventTapCrit. For example, "LuckyEvent" + "TapCrit"
        // gives "LuckyEventTapCrit", but the two tables are keyed by different enums and are
        // passed in separate calls.
        GameHelperTycoon.pad_missing_enums(LUCKY_EVENT_TYPE, "NULL", replace: true);
        // NOTIFICATION_TYPE goes in with 57 literal keys, fifteen of them PlayerLapsed00 to
        // PlayerLapsed14. For those fifteen only, the last two characters of the label give the
        // lapsed number as text; for example, "PlayerLapsed07" ends in "07". No other label in the
        // table ends in digits.
        GameHelperTycoon.pad_missing_enums(NOTIFICATION_TYPE, "NULL", replace: true);
        // NUMBER_FORMAT goes in with two literal keys and no Invalid. Small tables pass through
        // the same call as the largest ones, and nothing in setup depends on a table's size or on
        // whether it has an Invalid entry.
        GameHelperTycoon.pad_missing_enums(NUMBER_FORMAT, "NULL", replace: true);
        // PALETTE_TYPE's four literal keys are Invalid, Default, Gold and Platinum. Its labels and
        // TIER_TYPE's live in separate dictionaries handed over in separate calls, so changing
        // "Gold" in one leaves the other as written.
        GameHelperTycoon.pad_missing_enums(PALETTE_TYPE, "NULL", replace: true);
        // PERCENTILE goes in with ten literal keys: Invalid plus the buckets One, Two, Three, Ten,
        // TwentyFive, Fifty, Eighty, Ninety and Hundred, each written as Top plus the number in
        // words. Values between these, such as TopFive, are not among the listed keys.
        GameHelperTycoon.pad_missing_enums(PERCENTILE, "NULL", replace: true);
        // PERK_TYPE goes in with 38 literal keys. A Dictionary indexes only from key to value.
        // Turning "AdvisorPassivePotency" back into PerkType.AdvisorPassiveBonus means scanning
        // the entries for a matching value, and that scan grows with the table's size.
        GameHelperTycoon.pad_missing_enums(PERK_TYPE, "NULL", replace: true);
        // PLAYER_RESOURCE_TYPE goes in with 36 literal keys. Twelve of them are "CurrencyFestival"
        // followed by a FESTIVAL_TYPE label; for example, "CurrencyFestival" + "Easter" gives
        // "CurrencyFestivalEaster". That text rule holds for all twelve festivals listed in both
        // tables.
        GameHelperTycoon.pad_missing_enums(PLAYER_RESOURCE_TYPE, "NULL", replace: true);
        // PLAYER_RESOURCE_SOURCE goes in with 45 literal keys, the largest of the source tables
        // here: ADVISOR_SOURCE has 11, REWARD_SOURCE 10, PRODUCT_SOURCE 9, COUPON_SOURCE 5 and
        // PROFIT_BOOST_SOURCE 4. GemBoost is listed last and out of alphabetical order, which has
        // no effect on lookups.
        GameHelperTycoon.pad_missing_enums(PLAYER_RESOURCE_SOURCE, "NULL", replace: true);
        // POPUP_NOT_ENOUGH_CURRENCY_VARIANT goes in with six literal keys. "Festival" here is also
        // a label in ADVISOR_SOURCE, PLAYER_RESOURCE_SOURCE and REWARD_SOURCE, and "StarterPack"
        // appears as a prefix of many PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT labels. None of those
        // tables shares this table's key type.
        GameHelperTycoon.pad_missing_enums(POPUP_NOT_ENOUGH_CURRENCY_VARIANT, "NULL", replace: true);
        // POPUP_OFFLINE_INCOME_VARIANT goes in with three literal keys. Its "Incent" is spelled
        // the same as in POPUP_NOT_ENOUGH_CURRENCY_VARIANT and inside the UI_SHOW_SOURCE label
        // PopupVideoIncentButtonClaim, so a search for "Incent" as a substring finds text from
        // several tables.
        GameHelperTycoon.pad_missing_enums(POPUP_OFFLINE_INCOME_VARIANT, "NULL", replace: true);
        // POPUP_STARTER_PACK_VARIANT goes in with three literal keys. Invalid is listed here as in
        // the other two popup Variant tables, so all three give "Invalid" for that member straight
        // from their literals.
        GameHelperTycoon.pad_missing_enums(POPUP_STARTER_PACK_VARIANT, "NULL", replace: true);
        // PRICE_STATUS and PRICE_TIER are passed one after the other, but they are unrelated enums
        // despite the shared Price prefix: one holds an affordability result, the other a list of
        // number-word tiers. PRICE_STATUS goes in with three literal keys.
        GameHelperTycoon.pad_missing_enums(PRICE_STATUS, "NULL", replace: true);
        // PRICE_TIER goes in with ten literal keys and no Invalid. "Five" is also a label in
        // PRODUCT_TIER, SUB_TIER and PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT, so that word can come
        // from four tables. Fifteen, Twenty, TwentyFive, Fifty and Hundred appear as stand-alone
        // labels only here.
        GameHelperTycoon.pad_missing_enums(PRICE_TIER, "NULL", replace: true);
        // This table starts with 173 literal keys: 1 Invalid + 8 plain + 6 Discount + 36
        // StarterPack (9 packs × 4 prices) + 54 PackTierZero (6 prices × 9 letters) + 68 PackTier
        // One to Six. The 68 is 4 tiers with letters A to K (11 each) plus tiers Two and Six with
        // A to L (12 each).
        GameHelperTycoon.pad_missing_enums(PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT, "NULL", replace: true);
        // PRODUCT_IAP_SUBSCRIPTION_VARIANT goes in with two literal keys. Its "CurrencyPremiumA"
        // equals the suffix of the UI_SHOW_SOURCE label WidgetProductIAPCurrencyPremiumA, so
        // "WidgetProductIAP" + "CurrencyPremiumA" reproduces that label.
        GameHelperTycoon.pad_missing_enums(PRODUCT_IAP_SUBSCRIPTION_VARIANT, "NULL", replace: true);
        // PRODUCT_SHOP_VARIANT goes in with 23 literal keys. CrateKeyOne to CrateKeyThree also
        // have no WidgetProductShop label in UI_SHOW_SOURCE. CurrencyPrestige pairs by text with
        // WidgetProductShopPrestige, not with a WidgetProductShopCurrencyPrestige label, so
        // "WidgetProductShop" + label does not produce it.
        GameHelperTycoon.pad_missing_enums(PRODUCT_SHOP_VARIANT, "NULL", replace: true);
        // PRODUCT_STANDARD_PLAYER_RESOURCE_VARIANT goes in with four literal keys. For the three
        // GoldEmpire ones, the widget label is "WidgetProductPlayerResource" + label; for example,
        // "WidgetProductPlayerResource" + "GoldEmpireSoft" gives
        // "WidgetProductPlayerResourceGoldEmpireSoft". Invalid has no widget counterpart.
        GameHelperTycoon.pad_missing_enums(PRODUCT_STANDARD_PLAYER_RESOURCE_VARIANT, "NULL", replace: true);
        // PRODUCT_SOURCE goes in with nine literal keys, including UnitTest, which is also a
        // PLAYER_RESOURCE_SOURCE label. setup treats such test values exactly like every other
        // key, with the same placeholder and flag.
        GameHelperTycoon.pad_missing_enums(PRODUCT_SOURCE, "NULL", replace: true);
        // PRODUCT_SPENDING_TYPE goes in with four literal keys. "Misc" appears as a label nowhere
        // else in this class, while "Advisor" and "Shop" also occur in COUPON_SOURCE,
        // ADVISOR_SOURCE and PRODUCT_SOURCE.
        GameHelperTycoon.pad_missing_enums(PRODUCT_SPENDING_TYPE, "NULL", replace: true);
        // PRODUCT_TIER goes in with ten literal keys, Zero to Six and VanillaA to VanillaC. This
        // is the only table whose literals include a stand-alone "Zero" label. The PackTierZero
        // variants only embed the word inside longer labels.
        GameHelperTycoon.pad_missing_enums(PRODUCT_TIER, "NULL", replace: true);
        // PROFIT_BOOST_SOURCE goes in with four literal keys. CurrencyPremium and TokenProfitBoost
        // are the same text as labels in LUCKY_EVENT_TYPE and PLAYER_RESOURCE_TYPE. "Video" here
        // is not "AdVideo", the spelling PLAYER_RESOURCE_SOURCE and REWARD_SOURCE use, so those
        // labels never compare equal.
        GameHelperTycoon.pad_missing_enums(PROFIT_BOOST_SOURCE, "NULL", replace: true);
        // PUSH_NOTIFICATION_TYPE goes in with eleven literal keys. It and NOTIFICATION_TYPE are
        // passed in separate calls and are separate tables, so a label added to one does not
        // appear in the other.
        GameHelperTycoon.pad_missing_enums(PUSH_NOTIFICATION_TYPE, "NULL", replace: true);
        // QUEST_TYPE goes in with 25 literal keys: twelve lettered ones in four A/B/C families and
        // thirteen unlettered ones, Invalid included, for 12 + 13 = 25.
        GameHelperTycoon.pad_missing_enums(QUEST_TYPE, "NULL", replace: true);
        // REWARD_SOURCE goes in with ten literal keys, and every one of its ten labels is also a
        // PLAYER_RESOURCE_SOURCE label, for example "DailyGift" and "FortuneWheel". The same text
        // can therefore stand for a RewardSouce value or a PlayerResourceSource value.
        GameHelperTycoon.pad_missing_enums(REWARD_SOURCE, "NULL", replace: true);
        // STATISTICS_TYPE goes in with 58 literal keys. PurchasedHouseA to PurchasedHouseI are
        // nine lettered keys, and PurchasedHouses is a separate key differing by one trailing
        // letter. For example, "PurchasedHouse" + "C" gives "PurchasedHouseC", while
        // "PurchasedHouses" is its own label, so a prefix match on "PurchasedHouse" catches all
        // ten.
        GameHelperTycoon.pad_missing_enums(STATISTICS_TYPE, "NULL", replace: true);
        // SUB_TIER goes in with eleven literal keys: Invalid plus One to Ten with no gaps.
        // PRICE_TIER, by contrast, jumps from Three to Five and from Five to Ten.
        GameHelperTycoon.pad_missing_enums(SUB_TIER, "NULL", replace: true);
        // TEST_STATE goes in with four literal keys. Pending, Failed and Passed are all listed
        // alongside Invalid, so each state in the list has a literal label before setup runs.
        GameHelperTycoon.pad_missing_enums(TEST_STATE, "NULL", replace: true);
        // TIER_TYPE goes in with seven literal keys, one labelled "None", like
        // LUCKY_EVENT_DOUBLING. "None" is a real label for TierType.None and is not the
        // placeholder "NULL", so code must not treat the two texts as the same.
        GameHelperTycoon.pad_missing_enums(TIER_TYPE, "NULL", replace: true);
        // TOAST_SIDE goes in with four literal keys: Invalid, Left, Right and Bottom, with no Top.
        // A Toaster.Side member other than these has no literal label in this table.
        GameHelperTycoon.pad_missing_enums(TOAST_SIDE, "NULL", replace: true);
        // UI_SHOW_SOURCE is padded last. The order of these calls does not matter, because each
        // one touches only its own dictionary.
        GameHelperTycoon.pad_missing_enums(UI_SHOW_SOURCE, "NULL", replace: true);
    }
}
