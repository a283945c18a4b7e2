using System;
using UnityEngine;

/// <summary>
/// Tells the player that a new house can be bought.
/// </summary>
public class ToastHouse : ToastBase
{
	public override bool is_relevant()
	{
		throw new NotImplementedException();
	}
}
