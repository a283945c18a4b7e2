using System;
using UnityEngine;

/// <summary>
/// Runs the functional tests when the DEBUG_FUCNTIONAL_TESTS variable is on.
/// </summary>
public static class FunctionalTestManager
{
	#region Public Methods

	public static void start()
	{
		throw new NotImplementedException();
	}

	#endregion
}
