/*
 * Shows all advisors as a grid of scrollable rows, sorted by a type and direction that are saved
 * through SaveSystem. A sort toggle click stores the chosen toggle's type and direction and
 * rebuilds, while on_show_start restores the toggles from the saved values. An info widget shows
 * one advisor over the grid and is closed by its dismiss button or by back navigation. On dismiss,
 * portraits of advisors that are locked or not active are unloaded and a garbage collection is
 * forced.
 */
using System;
using System.Linq;
using UnityEngine;

public class ScreenAdvisorCollection : ScreenScrollable {

	private const string SAVE_KEY_SORT_TYPE = "PopupAdvisorCollection::SortType";
	private const string SAVE_KEY_SORT_ASCENDING = "PopupAdvisorCollection::SortAscending";

	[SerializeField] private UILabel m_label_advisor_count;
	[SerializeField] private UILabel m_label_passive_bonus_coefficient;
	[SerializeField] private UILabel m_label_passive_bonus_total;
	[SerializeField] private WidgetScrollableAdvisor m_widget_advisor_info;
	[SerializeField] private int m_num_columns;
	[SerializeField] private WidgetAdvisorSortToggle[] m_toggles_sort;
	private AdvisorSortType m_advisor_sort_type = global::AdvisorSortType.Invalid;
	
	/// <summary>
	/// Invalid in the field means the saved value has not been read yet; the first read loads it,
	/// defaulting to Owned, and later reads use the field. The setter updates both the field and
	/// the save.
	/// </summary>
	public AdvisorSortType AdvisorSortType {
		get {
			if (m_advisor_sort_type == global::AdvisorSortType.Invalid) {
				m_advisor_sort_type = SaveSystem.get_enum<AdvisorSortType>(ScreenAdvisorCollection.SAVE_KEY_SORT_TYPE, global::AdvisorSortType.Owned);
			}
			return m_advisor_sort_type; 
		}
		set { 
			m_advisor_sort_type = value; 
			SaveSystem.set_enum<AdvisorSortType>(ScreenAdvisorCollection.SAVE_KEY_SORT_TYPE, m_advisor_sort_type);
		}
	}	
	
	/// <summary>
	/// Not cached: every read goes to SaveSystem, with ascending as the default.
	/// </summary>
	public bool AdvisorSortAscending {
		get { return SaveSystem.get_bool(ScreenAdvisorCollection.SAVE_KEY_SORT_ASCENDING, true); }
		set { SaveSystem.set_bool(ScreenAdvisorCollection.SAVE_KEY_SORT_ASCENDING, value); }
	}
	
	/// <summary>
	/// Pending input-disable requests block back navigation entirely. An open info widget consumes
	/// the back press by closing itself, so only a second press reaches the base screen.
	/// </summary>
	public override bool navigate_backwards() {
		validate_disable_input_requests();
		if (m_disable_input_requests.Count > 0) {
			return false;
		}
		
		if (m_widget_advisor_info != null && m_widget_advisor_info.Data != null) {
			m_widget_advisor_info.populate(null);
			return true;
		}
		else {
			return base.navigate_backwards();
		}
	}
	
	public void on_gacha_click() {
		this.dismiss();
		PopupManager.show<PopupAdvisorGacha>(UIShowSource.ScreebAdvisorCollectionButtonGetMore);
	}
	
	public void on_advisor_info_click(AdvisorBase advisor) {
		if (m_widget_advisor_info == null) {
			return;
		}
		
		m_widget_advisor_info.populate(advisor);
	}
	
	public void on_advisor_info_dismiss_click() {
		if (m_widget_advisor_info == null) {
			return;
		}
		
		m_widget_advisor_info.populate(null);
	}
	
	#region Widget Callbacks
	/// <summary>
	/// Only the tri-state toggle that is UIToggleTriState.Current supplies the sort type and
	/// direction from its state; every other toggle is cleared to null, so only one toggle shows a
	/// direction.
	/// </summary>
	public void on_sort_type_click() {
		WidgetAdvisorSortToggle toggle;
		for (int i = 0; i < m_toggles_sort.Length; i++) {
			toggle = m_toggles_sort[i];
			if (toggle == UIToggleTriState.Current) {
				this.AdvisorSortType = toggle.SortType;
				this.AdvisorSortAscending = UIToggleTriState.Current.State.Value;
			}
			else {
				toggle.State = null;
			}
		}
		
		m_scrollable_base.rebuild(this.fetch_data());
	}
	#endregion	

	
	protected override void on_show_start() {
		base.on_show_start();
		
		WidgetAdvisorSortToggle toggle;
		// Only the toggle for the saved sort type shows the saved direction; the others show none.
		for (int i = 0; i < m_toggles_sort.Length; i++) {
			toggle = m_toggles_sort[i];
			if (toggle.SortType == this.AdvisorSortType) {
				toggle.State = this.AdvisorSortAscending;
			}
			else {
				toggle.State = null;
			}
		}
		
		if (m_label_advisor_count != null) {
			int num_unlocked = AdvisorManager.NumAdvisorsUnlocked;
			int num_total = AdvisorManager.Advisors.Count;
			m_label_advisor_count.text = StringDefinitions.build_progress(num_unlocked, num_total);
		}
		
		if (m_label_passive_bonus_coefficient != null) {
			// P0 prints the perk total as a whole percent, so 0.05 reads as a five percent bonus.
			m_label_passive_bonus_coefficient.text = string.Format("+{0:P0} Bonus per Advisor", AdvisorManager.get_total_value(PerkType.AdvisorPassiveBonus, KingdomManager.ActiveLineage));
		}
		
		if (m_label_passive_bonus_total != null) {
			m_label_passive_bonus_total.text = StringDefinitions.build_percent(AdvisorManager.get_passive_income_bonus(KingdomManager.ActiveLineage), 0);
		}
		
		m_scrollable_base.rebuild(this.fetch_data());
	}
	
	protected override void on_dismiss_start() {
		base.on_dismiss_start();
		for (int i = 0, count = AdvisorManager.Advisors.Count; i < count; i++) {
			AdvisorBase advisor = AdvisorManager.Advisors[i];

			// could go as part of AdvisorManager.garbage_collect, but a bit overkill
			if (!advisor.IsUnlocked ||
			    !AdvisorManager.is_active(advisor)) {
				ResourceManager.unload(advisor.PortraitID);
			}
		}

		System.GC.Collect();
	}
	
	protected override ISortable[] fetch_data()
	{
		// Returns no rows while hidden, and a non-positive column count would otherwise divide by
		// zero.
		if (!IsShowing || m_num_columns <= 0) {
			return new ISortable[0];
		}
		
		AdvisorBase[] advisors = AdvisorManager.Advisors.ToArray();
		sort_advisors(advisors);
		
		int size = AdvisorManager.Advisors.Count;
		// Example: 10 advisors in 4 columns give CeilToInt(2.5) = 3 rows; the last row gets
		// advisors 8 and 9, and its two other slots are left as the WidgetData constructor made
		// them.
		int num_rows = Mathf.CeilToInt(size/(float)m_num_columns);
		WidgetScrollableAdvisorRow.WidgetData[] output = new WidgetScrollableAdvisorRow.WidgetData[num_rows];

		for (int y = 0; y < num_rows; y++) {
			output[y] = new WidgetScrollableAdvisorRow.WidgetData(y, m_num_columns);
			for (int x = 0; x < m_num_columns; x++) {
				if (y*m_num_columns + x < size) {
					output[y].Advisors[x] = advisors[y*m_num_columns + x];	
				}
			}
		}
		return output;
	}
	
	/// <summary>
	/// Descending order swaps the arguments to the same comparer instead of reversing the result.
	/// </summary>
	private void sort_advisors(AdvisorBase[] advisors) {
		if (this.AdvisorSortAscending) {
			Array.Sort(advisors, delegate(AdvisorBase x, AdvisorBase y) {
				return AdvisorBase.compare(x,y, this.AdvisorSortType);
			});
		}
		else {
			Array.Sort(advisors, delegate(AdvisorBase x, AdvisorBase y) {
				return AdvisorBase.compare(y, x, this.AdvisorSortType);
			});
		}
	}
}
