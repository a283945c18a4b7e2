/*
 * Names patch modes numbered 0 to 5. CopyOld is 0 and therefore the default value.
 */
using UnityEngine;

public enum SavePatchType
{
	CopyOld,
	Addative,
	Max,
	Min,
	And,
	Or,
}
