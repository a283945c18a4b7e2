/*
 * Names test outcomes: Failed is 0, Pending is 1 and Passed is 2, with Invalid as -1.
 */
using UnityEngine;

public enum TestState
{
	Invalid = -1,
	Failed,
	Pending,
	Passed,
}
