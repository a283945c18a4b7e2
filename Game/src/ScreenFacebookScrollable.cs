/*
 * Shared flow of the friend-selection screens: on show, the subclass's fetch_data supplies the
 * entries, which are sorted by weight and rebuilt into the list. Either the list with a select-all
 * toggle or the empty label is then shown. Selection lives on each WidgetData: refresh_buttons
 * derives the accept button and the toggle from it, while on_select_all_click pushes the toggle's
 * value onto every entry.
 */
using UnityEngine;

/// <summary>
/// Base class for the friend-selection screens. Every data entry must be a
/// WidgetScrollableFacebook.WidgetData, because the casts here assume it.
/// </summary>
public abstract class ScreenFacebookScrollable : ScreenScrollable {
    #region Fields

    [SerializeField]
    protected UIButton m_button_accept;
    [SerializeField]
    private UILabel m_label_empty;
    [SerializeField]
    private UIToggle m_toggle_select_all;
    #endregion
    #region UI

    public void on_select_all_click() {
        for (int i = 0; i < m_scrollable_base.Data.Length; i++) {
            WidgetScrollableFacebook.WidgetData data = m_scrollable_base.Data[i] as WidgetScrollableFacebook.WidgetData;
            data.IsSelected = m_toggle_select_all.value;
        }
        // All entries now share the toggle's value, so the accept button can follow it directly.
        m_button_accept.IsAvailable = m_toggle_select_all.value;
        m_scrollable_base.refresh();
    }

    public void on_widget_toggle() {
        refresh_buttons();
    }
    #endregion
    #region ScreenScrollable

    protected override void on_show_start() {
        base.on_show_start();
        ISortable[] data = fetch_data();
        SortingHelper.sort(data, SortType.Weight, false);
        m_scrollable_base.rebuild(data);
        refresh_buttons();
        bool is_empty = m_scrollable_base.Data.Length == 0;
        NGUITools.SetActive(m_label_empty, is_empty);
        NGUITools.SetActive(m_toggle_select_all, !is_empty);
    }
    #endregion

    private void refresh_buttons() {
        int count_selected = 0;
        for (int i = 0; i < m_scrollable_base.Data.Length; i++) {
            WidgetScrollableFacebook.WidgetData data = m_scrollable_base.Data[i] as WidgetScrollableFacebook.WidgetData;
            if (data.IsSelected) {
                ++count_selected;
            }
        }
        m_button_accept.IsAvailable = count_selected > 0;
        // Example: three entries with two selected leave accept on and the toggle off. An empty
        // list gives 0 == 0, so the toggle turns on, but on_show_start has hidden it.
        m_toggle_select_all.value = count_selected == m_scrollable_base.Data.Length;
    }
}
