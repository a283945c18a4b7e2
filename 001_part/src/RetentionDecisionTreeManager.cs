using System;
using UnityEngine;

/// <summary>
/// Walks the retention decision tree, whose levers reward the player to keep them playing.
/// </summary>
public static class RetentionDecisionTreeManager
{
	#region Properties

	public static int VersionBeingUsedNow { get; private set; }

	#endregion

	#region Public Methods

	public static void setup()
	{
		throw new NotImplementedException();
	}

	#endregion
}
