/*
 * Names saved key kinds numbered 0 to 6. Other is 0 and therefore the default value.
 */
using UnityEngine;

public enum SaveKeyType
{
	Other,

	BitArray,
	Vector3,
	Transform,

	Position,
	Rotation,
	Scale,
}
