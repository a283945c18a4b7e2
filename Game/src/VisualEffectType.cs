/// <summary>
/// No member is 0, so default(VisualEffectType) matches no name, not even Invalid (-1).
/// </summary>
public enum VisualEffectType
{
	Invalid = -1,
	TapInterface = 1,
	MidasTap = 2,
	BuildingUpgradeMulti = 3,
	BuildingUpgradeSingle = 4,
	WorldObjectSwap = 10,
}
