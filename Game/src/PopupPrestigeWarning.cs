using System;
using UnityEngine;

/// <summary>
/// Warns that a prestige now would earn little prestige currency; continuing opens the
/// confirmation.
/// </summary>
public class PopupPrestigeWarning : PopupBase
{
	public void on_confirm_click()
	{
		dismiss();
		PopupManager.show<PopupPrestigeConfirmation>(UIShowSource.PopupPrestigeWarning);
	}
}
