using UnityEngine;

/// <summary>
/// One scripted play-through run by FunctionalTestManager: its state and when it started, which
/// the test driver reads back (TestConst.GET_FUNCTIONAL_TEST_STATE, GET_FUNCTIONAL_TEST_TIME).
/// </summary>
public class FunctionalTest
{
	#region Properties

	public TestState State { get; set; }

	public double StartTime { get; private set; }

	public double SecondsElapsed
	{
		get { return Main.SecondsInGame - StartTime; }
	}

	#endregion

	#region Constructors

	public FunctionalTest()
	{
		State = TestState.Pending;
		StartTime = Main.SecondsInGame;
	}

	#endregion
}
