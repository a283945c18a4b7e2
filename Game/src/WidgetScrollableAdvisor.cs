using System.Text;
using UnityEngine;

/// <summary>
/// Shows one advisor (name, rarity, level and perks) in a list, the gacha reel or an info panel; with
/// no advisor it hides. A tap on an advisor of the collection opens its info there.
/// </summary>
[RequireComponent(typeof(TweenPosition))]
public class WidgetScrollableAdvisor : WidgetScrollable
{
	#region Inspector
	[SerializeField] private UILabel     m_label_name    = null;
	[SerializeField] private UILabel     m_label_rarity  = null;
	[SerializeField] private UILabel     m_label_level   = null;
	[SerializeField] private UILabel     m_label_perks   = null;
	[SerializeField] private UILabel     m_label_flavor  = null;
	[SerializeField] private GameObject  m_portrait_body = null;
	[SerializeField] private UITweener[] m_tweens        = null;
	#endregion

	#region Properties
	public AdvisorBase Advisor { get { return Data as AdvisorBase; } }
	#endregion

	#region Methods
	public void populate(AdvisorBase advisor)
	{
		populate(Owner, advisor);
	}

	public override void refresh()
	{
		AdvisorBase advisor = Advisor;
		NGUITools.SetActive(gameObject, advisor != null);
		if (advisor == null)
		{
			return;
		}

		UIHelper.set_value(m_label_name, advisor.DisplayName);
		UIHelper.set_loc(m_label_rarity, "LABEL_ADVISOR_RARITY", (int)advisor.Rarity + 1);
		if (advisor.IsUnlocked)
		{
			UIHelper.set_loc(m_label_level, AdvisorManager.is_active(advisor) ? "LABEL_ADVISOR_LEVEL_ACTIVE" : "LABEL_ADVISOR_LEVEL", advisor.Level);
		}
		else
		{
			UIHelper.set_loc(m_label_level, "LABEL_ADVISOR_NOT_OWNED");
		}
		UIHelper.set_value(m_label_perks, get_perks_text(advisor));
		NGUITools.SetActive(m_label_flavor, false);
	}

	public virtual void on_click()
	{
		ScreenAdvisorCollection screen = Owner as ScreenAdvisorCollection;
		if (screen != null && Advisor != null)
		{
			screen.on_advisor_info_click(Advisor);
		}
	}

	public float play_hide_tweens()
	{
		UIHelper.play(m_tweens, false, true);
		return UIHelper.get_duration(m_tweens);
	}

	public float play_show_tweens(float delay = 0.0f)
	{
		for (int i = 0; i < m_tweens.Length; ++i)
		{
			m_tweens[i].delay = delay;
		}
		UIHelper.play(m_tweens, true, true);
		return delay + UIHelper.get_duration(m_tweens);
	}

	/// <summary>
	/// Shows the advisor's perks in its flavour text.
	/// </summary>
	public void show_flavor_text()
	{
		AdvisorBase advisor = Advisor;
		NGUITools.SetActive(m_label_flavor, advisor != null);
		if (advisor != null)
		{
			UIHelper.set_value(m_label_flavor, get_perks_text(advisor));
		}
	}

	public void show_portrait_body(bool is_showing)
	{
		NGUITools.SetActive(m_portrait_body, is_showing);
	}
	#endregion

	#region MonoBehaviour
	protected virtual void Awake()
	{
		// Hidden until it has an advisor to show.
		if (Advisor == null)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
	#endregion

	#region Helpers
	/// <summary>
	/// One line per perk: "x2 Income" for a multiplier, "+10% Prestige Potency" for a bonus, with the
	/// kingdom, franchise or tier it is limited to.
	/// </summary>
	private static string get_perks_text(AdvisorBase advisor)
	{
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < advisor.Perks.Count; ++i)
		{
			PerkAdvisor perk = advisor.Perks[i];
			string value = PerkBase.is_additive(perk.PerkType) ? "+" + StringDefinitions.build_percent(perk.Value, 0) : "x" + StringDefinitions.double_to_string(perk.Value, 2, true);
			string target = perk.FranchiseType != FranchiseType.Invalid ? StringDefinitions.DISPLAY_NAMES_FRANCHISE[perk.FranchiseType]
			              : perk.KingdomType != KingdomType.Invalid ? StringDefinitions.DISPLAY_NAMES_KINGDOM[perk.KingdomType]
			              : perk.TierType != TierType.Invalid ? StringDefinitions.DISPLAY_NAMES_TIER_TYPE[perk.TierType] : string.Empty;
			builder.Append(i > 0 ? "\n" : string.Empty).Append(Localization.Format("LABEL_ADVISOR_PERK_" + EnumCache.PERK_TYPE[perk.PerkType], value, target).Trim());
		}
		return builder.ToString();
	}
	#endregion
}
