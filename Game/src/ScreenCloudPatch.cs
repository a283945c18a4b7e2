using UnityEngine;

/// <summary>
/// The customer support tool's screen, shown in place of the map when CloudPatchHandler runs as
/// that tool.
/// </summary>
public class ScreenCloudPatch : ScreenBase
{
}
