using System;
using UnityEngine;

/// <summary>
/// Offers VIP time for a rewarded video, claimed once the video is watched.
/// </summary>
public class PopupVideoVIP : PopupBase
{
	[SerializeField] private double m_vip_time = 1d;
	[SerializeField] private UILabel m_label_vip_time;

	public void on_claim_click()
	{
		on_watch_video_click();
	}

	public override bool on_incent_complete(int points = 0)
	{
		if (points <= 0)
		{
			return false;
		}

		PlayerResourceManager.add_amount(PlayerResourceType.VIPTime, m_vip_time, PlayerResourceSource.AdVideo);
		dismiss();
		return true;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		UIHelper.set_value(m_label_vip_time, PlayerResourceType.VIPTime, m_vip_time);
	}
}
