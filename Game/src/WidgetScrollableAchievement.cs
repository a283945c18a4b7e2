using System;
using UnityEngine;

/// <summary>
/// One achievement row of ScreenAchievements, named after its achievement: its progress toward
/// the next tier and its reward; a click claims its completed tier, and the row's button is
/// available only while one is claimable.
/// </summary>
public class WidgetScrollableAchievement : WidgetScrollable
{
	[SerializeField] private UILabel m_label_name;
	[SerializeField] private UILabel m_label_description;
	[SerializeField] private UILabel m_label_progress;
	[SerializeField] private UILabel m_label_tier;
	[SerializeField] private UILabel m_label_reward;

	public void on_click()
	{
		var achievement = Data as Achievement;
		if (achievement != null && achievement.claim())
		{
			FlyoffManager.show_popup_resource_flyoffs(Owner, achievement.Reward, 0f, transform);
			refresh();
		}
	}

	public override void refresh()
	{
		var achievement = Data as Achievement;
		if (achievement == null)
		{
			return;
		}

		name = achievement.UniqueID;
		UIHelper.set_value(m_label_name, achievement.DisplayName);
		UIHelper.set_value(m_label_description, achievement.Description);
		UIHelper.set_progress(m_label_progress, Math.Min(achievement.Value, achievement.Target), achievement.Target);
		UIHelper.set_value(m_label_tier, string.Format("{0}/{1}", achievement.TierClaimed, achievement.NumTiers));
		UIHelper.set_value(m_label_reward, achievement.IsClaimable ? StringDefinitions.build_string(achievement.Reward) : string.Empty);
		UIHelper.set_available(GetComponentInChildren<UIButton>(true), achievement.IsClaimable);
	}
}
