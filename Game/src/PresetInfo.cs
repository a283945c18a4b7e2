/*
 * A plain value type that groups a lineage type with an index and a slot number.
 */
using System;
using UnityEngine;

public struct PresetInfo
{
	public LineageType LineageType;
	public int Index;
	public int Slot;
}
