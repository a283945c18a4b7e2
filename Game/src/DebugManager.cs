/*
 * Build and device flags, where a developer device means running inside the Unity editor.
 */
using UnityEngine;

public static class DebugManager
{
	#region Properties

	public static bool IsDebugBuild
	{
		get { return Debug.isDebugBuild; }
	}

	public static bool IsReleaseBuild
	{
		get { return !Debug.isDebugBuild; }
	}

	public static bool IsDeveloperDevice
	{
		get { return Application.isEditor; }
	}

	#endregion
}
