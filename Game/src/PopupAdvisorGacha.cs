/*
 * Advisor gacha popup showing the spin products, the lineage and festival collection progress, and
 * a showcase. The showcase is two widgets that keep swapping in random advisors of at least a
 * minimum rarity. Awake builds the product widgets, gathers the showcase advisors and finds the
 * showcase widgets, and on_show_start relies on all three being ready. The timer shows the spin
 * cooldown and falls back to the festival countdown when the spin is ready.
 */
using UnityEngine;
using System.Collections;

public class PopupAdvisorGacha : PopupProducts {
	#region Inspector
	[SerializeField] private AdvisorRarity m_min_showcase_rarity;

	[SerializeField] private GameObject m_display_festival;
	[SerializeField] private GameObject m_display_showcase;

	[SerializeField] private UILabel m_label_advisor_count;
	[SerializeField] private UILabel m_label_advisors;
	[SerializeField] private UILabel m_label_description;
	[SerializeField] private UILabel m_label_festival_count;
	[SerializeField] private UILabel m_label_title;

	[SerializeField] private UILabel m_label_timer_festival;

	[SerializeField] private float m_showcase_delay;
	#endregion

	#region Variables
	private WidgetScrollableAdvisorShowcase[] m_showcase_widgets;
	private AdvisorBase[] m_showcase_advisors;
	#endregion
	
	#region Properties
	public Transform WidgetProductAdvisor00 {
		get {
			// Takes the first entry of the sorted list of spin product widgets.
			WidgetProductAdvisorGachaSpin widget_product_advisor_gacha_spin = GameHelper.get_sorted_component_list<WidgetProductAdvisorGachaSpin>(this, false)[0];
			return widget_product_advisor_gacha_spin != null ? widget_product_advisor_gacha_spin.transform : null;
		}
	}

	/// <summary>
	/// The parent of the first spin widget, or null if there is none.
	/// </summary>
	public Transform WidgetProductGrid {
		get {
			return WidgetProductAdvisor00 != null ? WidgetProductAdvisor00.parent : null;
		}
	}
	#endregion
	
	#region Methods
	public void on_view_all_click() {
		ScreenManager.show<ScreenAdvisorCollection>(UIShowSource.PopupAdvisorGachaButtonCollection);
	}

	public void on_view_festival_click() {
		PopupManager.show<PopupAdvisorFestival>(UIShowSource.PopupAdvisorGachaButtonFestival);
	}
	
	protected override void on_show_start() {
		base.on_show_start();
		LineageType lineage_type = KingdomManager.ActiveLineage;
		populate_showcase();
		StartCoroutine(showcase_coroutine());

		int advisors_unlocked;
		int advisors_total;
		AdvisorManager.get_num_advisors_unlocked(lineage_type, true, out advisors_unlocked, out advisors_total);
		UIHelper.set_progress(m_label_advisor_count, advisors_unlocked, advisors_total);
		UIHelper.set_value(m_label_advisors, StringDefinitions.PHRASE_ADVISORS_TYPE[lineage_type]);
		UIHelper.set_value(m_label_title, StringDefinitions.TITLE_ADVISOR_GACHA[lineage_type]);
		UIHelper.set_value(m_label_description, StringDefinitions.DESCRIPTIONS_ADVISOR_GACHA[lineage_type]);

		AdvisorManager.get_num_advisors_unlocked(FestivalManager.ActiveFestival, true, out advisors_unlocked, out advisors_total);
		UIHelper.set_progress(m_label_festival_count, advisors_unlocked, advisors_total);

		UIHelper.set_timer(m_label_timer_festival, FestivalManager.SecondsRemaining);
		NGUITools.SetActive(m_display_festival, FestivalManager.FeatureState == FeatureState.Active);
		start_timer();
	}

    protected override void fetch_products() {
		m_products = ProductManager.ProductsAdvisorGachaSpin;
    }
	
	/// <summary>
	/// When the spin timer has run out, the festival countdown is shown instead if one is running.
	/// The colour is applied to the festival label once under 172800 seconds.
	/// </summary>
	protected override void fetch_seconds() {
		if(m_products != null && m_products.Length > 0) {
			m_seconds = (m_products[0] as ProductAdvisorGachaSpin).SecondsRemaining;
		}
		if(m_seconds <= 0d && FestivalManager.SecondsRemaining > 0) {
			m_seconds = FestivalManager.SecondsRemaining;
		}
		UIHelper.set_timer_color(m_label_timer_festival, (m_seconds < 172800d));
	}
	
	/// <summary>
	/// Refreshes the festival label on every tick, separately from the main timer.
	/// </summary>
	protected override void on_timer_changed() {
		base.on_timer_changed();
		UIHelper.set_timer(m_label_timer_festival, FestivalManager.SecondsRemaining);
	}
	
	private void fetch_showcase_advisors() {
		if(!IsShowing) {
			m_showcase_advisors = new AdvisorBase[0];
		}
		System.Collections.Generic.List<AdvisorBase> advisors_active_lineage = AdvisorManager.get_advisors(KingdomManager.ActiveLineage, true);
		System.Collections.Generic.List<AdvisorBase> advisors_showcase = new System.Collections.Generic.List<AdvisorBase>(advisors_active_lineage.Count);
		for(int i = 0; i < advisors_active_lineage.Count; ++i) {
			AdvisorBase advisor = advisors_active_lineage[i];
			if(!advisor.IsGacha) {
				continue;
			}
			// A festival advisor is kept only while its festival is the active one. Advisors
			// without a festival pass this check.
			if(advisor.FestivalType != FestivalType.Invalid && (FestivalManager.FeatureState != FeatureState.Active || advisor.FestivalType != FestivalManager.ActiveFestival)) {
				continue;
			}
			if(advisor.Rarity >= m_min_showcase_rarity) {
				advisors_showcase.Add(advisor);
			}
		}
		m_showcase_advisors = advisors_showcase.ToArray();
	}
	
	/// <summary>
	/// The shuffle makes the starting pair random on each show. Widgets beyond the advisor count
	/// are hidden.
	/// </summary>
	private void populate_showcase() {
		m_showcase_advisors.shuffle();
		for(int i = 0; i < m_showcase_widgets.Length; ++i) {
			if(m_showcase_advisors.is_index_valid(i)) {
				m_showcase_widgets[i].populate(m_showcase_advisors[i]);
			}
			else {
				NGUITools.SetActive(m_showcase_widgets[i], false);
			}
		}
	}
	
	private IEnumerator showcase_coroutine() {
        if(m_showcase_advisors.Length == 0) {
			yield break;
		}
        // The swap logic below assumes exactly two widgets. With any other count, the showcase
        // stays static.
        if(m_showcase_widgets.Length != 2) {
			yield break;
		}
		// Example with 5 advisors: the index starts at 2 % 5 = 2 and becomes 3 before its first
		// use. The widget index alternates 1, 0, 1, so each pass animates one widget out and fills
		// the other with the next advisor, wrapping modulo the count.
		int advisor_index = m_showcase_widgets.Length % m_showcase_advisors.Length;
		int widget_index = 0;
		YieldInstruction wait_for_delay = new WaitForSeconds(m_showcase_delay);
		while(true) {
			widget_index = (widget_index + 1) % m_showcase_widgets.Length;
			advisor_index = (advisor_index + 1) % m_showcase_advisors.Length;
			m_showcase_widgets[widget_index].play_showcase_animation(false);
			yield return UIManager.WAIT_FOR_UI_REFRESH;
			int other = widget_index == 0 ?  1 : 0;
			m_showcase_widgets[other].play_showcase_animation();
			m_showcase_widgets[other].populate(m_showcase_advisors[advisor_index]);
			yield return wait_for_delay;
		}
	}

	protected override void Awake() {
		base.Awake();
		create_widgets_product<WidgetProductAdvisorGachaSpin>(ProductManager.ProductsAdvisorGachaSpin.Length);
		fetch_showcase_advisors ();
		// The widgets are found after fetch_showcase_advisors, and both are in place before
		// on_show_start calls populate_showcase.
		m_showcase_widgets = m_display_showcase.GetComponentsInChildren<WidgetScrollableAdvisorShowcase>(true);
	}
	#endregion
}
