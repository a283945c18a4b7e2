/*
 * Base for popups whose content is a scrolling list. Awake finds the required scrollable component
 * and hands it this popup. Subclasses supply the rows through fetch_data, and
 * refresh_scrollable_base either refreshes the existing rows or rebuilds them while keeping the
 * scroll position.
 */
using UnityEngine;

[RequireComponent(typeof(UIScrollableBase))]
public abstract class PopupScrollable : PopupBase {
    #region Fields

    protected UIScrollableBase m_scrollable_base;

    #endregion

    #region Methods

    /// <summary>
    /// Returns null when no scrollable component was found in Awake.
    /// </summary>
    public WidgetScrollable get_widget_scrollable(ISortable data) {
        return (m_scrollable_base != null) ? m_scrollable_base.get_widget(data) : null;
    }

    protected override void toggle_additional_input(bool available) {
        m_scrollable_base.toggle_additional_input(available);
    }

    /// <summary>
    /// Missing or empty data forces a rebuild even when the caller passes false. The scroll index
    /// is saved before rebuild and snapped back afterwards, so the view does not jump to the top.
    /// </summary>
    protected void refresh_scrollable_base(bool is_data_dirty = false) {
        if (m_scrollable_base.Data == null || m_scrollable_base.Data.Length == 0) {
            is_data_dirty = true;
        }

        if (!is_data_dirty) {
            m_scrollable_base.refresh();
        }
        else {
            var snap_index = m_scrollable_base.ScrollIndex;
            m_scrollable_base.rebuild(fetch_data());
            m_scrollable_base.snap_to_index(snap_index);
        }
    }

    protected abstract ISortable[] fetch_data();

    protected override void Awake() {
        base.Awake();

        m_scrollable_base = gameObject.GetComponent<UIScrollableBase>();
        if (m_scrollable_base != null) {
            m_scrollable_base.setup(this);
        }
    }

    #endregion
}
