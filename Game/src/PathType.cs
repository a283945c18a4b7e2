/*
 * Names three path kinds, Bezier, Linear and LinearUniform, valued 0 to 2 in order.
 */
using UnityEngine;

public enum PathType
{
	Bezier,
	Linear,
	LinearUniform,
}
