using System;
using UnityEngine;

/// <summary>
/// Shows the income earned while the game was closed and collects it.
/// </summary>
public class PopupOfflineIncome : PopupBase
{
	public enum Variant
	{
		Invalid = -1,
		Default,
		Incent,
	}

	public static Variant ActiveVariant { get; private set; }
	public static bool IsPending { get; private set; }

	public void on_collect_click()
	{
		throw new NotImplementedException();
	}
}
