/*
 * Scrollable popup listing every advisor whose unlock type is Tournament, sorted by rarity, with
 * the list rebuilt each time the popup starts showing.
 */
using System.Collections.Generic;

public class PopupAdvisorTournament : PopupScrollable
{
	#region PopupBase
	protected override void on_show_start()
	{
		base.on_show_start();
		refresh_scrollable_base();
	}
	#endregion

	#region PopupScrollable
	protected override ISortable[] fetch_data()
	{
		// An empty array, not null, is returned while the popup is not showing.
		if (!IsShowing)
		{
			return new ISortable[0];
		}
		List<AdvisorBase> advisors = AdvisorManager.Advisors.FindAll(x => x.UnlockType == AdvisorUnlockType.Tournament);
		advisors.Sort((x, y) => AdvisorBase.compare(x, y, AdvisorSortType.Rarity, PerkType.Invalid, true));
		return advisors.ToArray();
	}
	#endregion
}
