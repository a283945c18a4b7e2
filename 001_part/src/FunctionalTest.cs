using UnityEngine;

/// <summary>
/// One scripted play-through run by FunctionalTestManager.
/// </summary>
public class FunctionalTest
{
}
