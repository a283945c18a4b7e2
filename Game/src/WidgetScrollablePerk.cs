using UnityEngine;

/// <summary>
/// One prestige perk row of ScreenPrestige, named after its perk: its bonus, its cost and its
/// requirement; a click buys the perk.
/// </summary>
public class WidgetScrollablePerk : WidgetScrollable
{
	[SerializeField] private Transform m_display_perk;
	[SerializeField] private UILabel m_label_name;
	[SerializeField] private UILabel m_label_value;
	[SerializeField] private UILabel m_label_cost;
	[SerializeField] private UILabel m_label_requirement;

	public Transform TransformDisplayPerk { get { return m_display_perk; } }

	public void on_click()
	{
		var screen = Owner as ScreenPrestige;
		if (screen != null)
		{
			screen.on_perk_click(Data as PerkPrestige);
		}
	}

	public override void refresh()
	{
		var perk = Data as PerkPrestige;
		if (perk == null)
		{
			return;
		}

		name = perk.UniqueID;
		UIHelper.set_loc(m_label_name, "DISPLAY_NAME_PERK_" + EnumCache.PERK_TYPE[perk.PerkType]);
		UIHelper.set_value(m_label_value, PerkBase.is_additive(perk.PerkType) ? StringDefinitions.build_percent(perk.Value) : string.Format("{0}x", perk.Value));
		UIHelper.set_value(m_label_cost, perk.IsActive ? Localization.Get("LABEL_ACTIVE") : StringDefinitions.build_string(perk.get_cost()));
		UIHelper.set_value(m_label_requirement, perk.get_requirement());
	}
}
