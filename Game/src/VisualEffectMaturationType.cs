/// <summary>
/// Values are explicit: Long = 0 is the default, and LuckyEvent = 10 leaves 4 to 9 unnamed.
/// </summary>
public enum VisualEffectMaturationType
{
    Invalid = -1,
    Long = 0,
    Medium = 1,
    Short = 2,
    Constant = 3,
    LuckyEvent = 10,
}
