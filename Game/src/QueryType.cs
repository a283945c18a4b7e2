/*
 * Names four value types, Bool, Double, Int and String, numbered 0 to 3, with Invalid as -1.
 */
using System;
using UnityEngine;

public enum QueryType
{
	Invalid = -1,
	Bool,
	Double,
	Int,
	String,
}
