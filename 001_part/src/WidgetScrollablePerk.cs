using UnityEngine;

/// <summary>
/// One prestige perk row of ScreenPrestige; a click buys the perk.
/// </summary>
public class WidgetScrollablePerk : WidgetScrollable
{
	[SerializeField] private Transform m_display_perk;

	public Transform TransformDisplayPerk { get { return m_display_perk; } }

	public void on_click()
	{
		var screen = Owner as ScreenPrestige;
		if (screen != null)
		{
			screen.on_perk_click(Data as PerkPrestige);
		}
	}
}
