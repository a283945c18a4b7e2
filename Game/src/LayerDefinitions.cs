/// <summary>
/// Unity layer indices for the UI and the map; culling masks use them as 1 &lt;&lt; layer.
/// </summary>
public static class LayerDefinitions
{
	#region Constants

	public const int UI = 5;
	public const int Map = 8;
	public const int MapSelected = 9;

	#endregion
}
