/*
 * Names two number formats, Default with value 0 and Scientific with value 1.
 */
using UnityEngine;

public enum NumberFormat
{
	Default,
	Scientific,
}
