using System;
using UnityEngine;

/// <summary>
/// One franchise inside a gold empire kingdom row, with its gilded level and upgrade.
/// </summary>
public class WidgetGoldEmpireFranchise : MonoBehaviour
{
	#region Buttons

	public void on_upgrade_click()
	{
		throw new NotImplementedException();
	}

	#endregion
}
