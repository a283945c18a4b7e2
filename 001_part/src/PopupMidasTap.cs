using System;
using UnityEngine;

/// <summary>
/// Sells the next Midas tap tier of the active lineage.
/// </summary>
public class PopupMidasTap : PopupBase
{
	public void on_purchase_click()
	{
		throw new NotImplementedException();
	}
}
