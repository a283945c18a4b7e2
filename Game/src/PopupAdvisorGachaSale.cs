/*
 * Sale popup that shows the top advisor gacha discount with a countdown and closes itself when the
 * sale ends. Another part of the program can queue it through IsPending, and show_if_pending shows
 * it once.
 */
using UnityEngine;
using System;

public class PopupAdvisorGachaSale : PopupBase {
	#region Static Events
	public static event Action on_gacha_click_event;
	#endregion

	#region Static Properties
	public static bool IsPending { get; set; }
	#endregion
	
	#region Static Methods
	public static bool show_if_pending(UIShowSource source) {
		if(!IsPending) {
			return false;
		}
		PopupManager.show<PopupAdvisorGachaSale>(source);
		// Clearing the flag after showing makes one pending request give one popup.
		IsPending = false;
		return true;
	}
	#endregion
	
	#region Inspector
	[SerializeField] private UILabel m_label_percent_off;
	#endregion

	#region Methods
	/// <summary>
	/// Closes the sale popup, opens the gacha popup and then notifies any listeners.
	/// </summary>
	public void on_gacha_click() {
		dismiss();
		PopupManager.show<PopupAdvisorGacha>(UIShowSource.PopupAdvisorGachaSaleButton);
		if(PopupAdvisorGachaSale.on_gacha_click_event != null) {
			PopupAdvisorGachaSale.on_gacha_click_event();
		}
	}

	protected override void on_show_start() {
		base.on_show_start();
		double percent_off = AdvisorGachaSale.get_max_percent_off();
		// Example: 0.15 * 100 gives 15.000000000000002 in double, rounding to 6 places gives 15,
		// and the ceiling stays 15 instead of 16.
		UIHelper.set_loc(m_label_percent_off, "LABEL_PERCENT_OFF", Math.Ceiling(Math.Round(percent_off * 100d, 6)).ToString("N0"));
		start_timer();
	}
	#endregion
	
	#region Overrides
	protected override void fetch_seconds() {
		m_seconds = AdvisorGachaSale.SecondsRemaining;
	}
	
	protected override void on_timer_complete() {
		base.on_timer_complete();
		dismiss();
	}
	#endregion
}
