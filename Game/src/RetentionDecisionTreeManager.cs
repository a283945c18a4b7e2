using System;
using UnityEngine;

/// <summary>
/// Walks the retention decision tree, whose levers reward the player to keep them playing. The
/// tree comes with the remote configuration; without one, no tree is in use (version 0).
/// </summary>
public static class RetentionDecisionTreeManager
{
	#region Properties

	public static int VersionBeingUsedNow { get; private set; }

	#endregion

	#region Public Methods

	public static void setup()
	{
		VersionBeingUsedNow = 0;
	}

	#endregion
}
