/// <summary>
/// Numbered by position as One = 0, Max = 1 and Auto = 2, so the default is One.
/// </summary>
public enum UpgradeMode
{
	One,
	Max,
	Auto,
}
