/// <summary>
/// BuildingUpgrade is 0 and therefore the default, not Invalid (-1); the rest run 1 to 3.
/// </summary>
public enum VisualEffectAnimEventType
{
    Invalid = -1,
    BuildingUpgrade = 0,
    StarSplosion,
    LightRays,
    Fireworks,
}
