using System;
using UnityEngine;

/// <summary>
/// One achievement row of ScreenAchievements; a click claims its completed tier.
/// </summary>
public class WidgetScrollableAchievement : WidgetScrollable
{
	public void on_click()
	{
		throw new NotImplementedException();
	}
}
