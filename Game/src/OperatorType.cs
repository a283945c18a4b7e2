/*
 * Lists comparison and logical operators numbered 0 to 7, with Invalid as -1.
 */
using UnityEngine;

public enum OperatorType
{
	Invalid = -1,

	And,
	Equals,
	GreaterThan,
	GreaterThanEqual,
	LessThan,
	LessThanEqual,
	NotEquals,
	Or,
}
