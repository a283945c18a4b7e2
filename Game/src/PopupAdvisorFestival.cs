/*
 * Popup that lists the advisors the active festival can unlock, sorted by rarity, with a countdown
 * to the festival's end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupAdvisorFestival : PopupScrollable {
	#region Methods
	protected override void on_show_start() {
		base.on_show_start();
		refresh_scrollable_base();
		start_timer();
	}
	#endregion
	
	#region Overrides
	/// <summary>
	/// Keeps only advisors with the festival's unlock type and a positive weight. The weights are
	/// cached first so the filter reads current values. It returns an empty list while the popup is
	/// not showing.
	/// </summary>
	protected override ISortable[] fetch_data() {
		if(!IsShowing) {
			return new ISortable[0];
		}
		AdvisorUnlockType unlock_type = AdvisorManager.get_unlock_type(FestivalManager.ActiveFestival, true);
		List<AdvisorBase> advisors = AdvisorManager.Advisors.FindAll(x => x.UnlockType == unlock_type);
		advisors.cache_weights();
		advisors = advisors.FindAll(x => x.Weight > 0);
		advisors.Sort((x,y) => AdvisorBase.compare(x, y, AdvisorSortType.Rarity, PerkType.Invalid, true));
		return advisors.ToArray();
	}
	
	protected override void fetch_seconds() {
		m_seconds =  FestivalManager.SecondsRemaining;
		// The timer colour switches once less than 172800 seconds, that is 48 hours, remain.
		UIHelper.set_timer_color(m_label_timer, (m_seconds < 172800d));
	}
	#endregion
}
