/// <summary>
/// The feature that a WidgetFeatureInfo explains.
/// </summary>
public enum FeatureInfoType
{
	Invalid = -1,
	AdvisorSelection,
	AdvisorPassiveBonus,
	AdvisorVerbose,
	Prestige,
	IAP,
	GoldEmpire,
}
