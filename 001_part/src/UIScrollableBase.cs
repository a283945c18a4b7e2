using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrollable list on the same GameObject as its popup or screen: one WidgetScrollable per data
/// entry, laid out by a grid inside a scroll view. ScrollIndex is the index of the first entry in
/// view.
/// </summary>
public class UIScrollableBase : MonoBehaviour
{
    [SerializeField] private UIScrollView m_scroll_view = null;
    [SerializeField] private UIGrid m_grid = null;
    [SerializeField] private WidgetScrollable m_widget_prefab = null;
    [SerializeField] private float m_cell_height = 0f;

    public event Action OnStoppedMoving;

    private UIBase m_owner;
    private List<WidgetScrollable> m_widgets = new List<WidgetScrollable>();

    public ISortable[] Data { get; private set; }
    public WidgetScrollable[] Widgets { get { return m_widgets.ToArray(); } }
    public float CellHeight { get { return m_cell_height; } }
    public Transform GridTransform { get { return m_grid != null ? m_grid.transform : transform; } }
    public int ScrollIndex { get; private set; }

    /// <summary>
    /// Above zero while the list moves or rebuilds.
    /// </summary>
    public int DirtyCounter { get; private set; }

    /// <summary>
    /// The widget nearest to the centre of the view.
    /// </summary>
    public WidgetScrollable ClosestWidget
    {
        get { throw new NotImplementedException(); }
    }

    #region public methods
    public void setup(UIBase owner)
    {
        m_owner = owner;
    }

    public void rebuild(ISortable[] data)
    {
        Data = data != null ? data : new ISortable[0];

        // -- One widget per entry: missing widgets are created, spare ones destroyed
        while (m_widgets.Count < Data.Length)
        {
            WidgetScrollable widget = Instantiate(m_widget_prefab, GridTransform);
            m_widgets.Add(widget);
        }
        while (m_widgets.Count > Data.Length)
        {
            WidgetScrollable widget = m_widgets[m_widgets.Count - 1];
            m_widgets.RemoveAt(m_widgets.Count - 1);
            if (widget != null)
                Destroy(widget.gameObject);
        }

        for (int i = 0; i < Data.Length; ++i)
            m_widgets[i].populate(m_owner, Data[i]);

        if (m_grid != null)
            m_grid.Reposition();

        ScrollIndex = Mathf.Clamp(ScrollIndex, 0, Mathf.Max(0, Data.Length - 1));
    }

    /// <summary>
    /// Replaces the data behind the existing widgets; a different number of entries rebuilds.
    /// </summary>
    public void update_data(ISortable[] data)
    {
        if (Data == null || data == null || data.Length != Data.Length)
        {
            rebuild(data);
            return;
        }

        Data = data;
        for (int i = 0; i < Data.Length; ++i)
            m_widgets[i].populate(m_owner, Data[i]);
    }

    public void refresh()
    {
        for (int i = 0; i < m_widgets.Count; ++i)
        {
            if (m_widgets[i] != null)
                m_widgets[i].refresh();
        }
    }

    public WidgetScrollable get_widget(int index)
    {
        return (index >= 0 && index < m_widgets.Count) ? m_widgets[index] : null;
    }
    public WidgetScrollable get_widget(ISortable data)
    {
        for (int i = 0; i < m_widgets.Count; ++i)
        {
            if (m_widgets[i] != null && m_widgets[i].Data == data)
                return m_widgets[i];
        }

        return null;
    }

    public void snap_to_index(int index)
    {
        int count = Data != null ? Data.Length : 0;
        ScrollIndex = Mathf.Clamp(index, 0, Mathf.Max(0, count - 1));
    }

    public IEnumerator snap_to_index_coroutine(int index)
    {
        yield return null;
        snap_to_index(index);
    }

    public void snap_to_data(ISortable data)
    {
        int index = get_index(data);
        if (index >= 0)
            snap_to_index(index);
    }

    /// <summary>
    /// Scrolls to the entry over a frame; the list counts as dirty until it stops. A null or absent
    /// entry leaves the list where it is.
    /// </summary>
    public Coroutine scroll_to_data(ISortable data)
    {
        return StartCoroutine(scroll_coroutine(get_index(data)));
    }

    /// <summary>
    /// Moves the scroll view by delta along its axis; false when it cannot move further.
    /// </summary>
    public bool move_scroll_view_transform(float delta, bool is_restricted, bool is_notified)
    {
        throw new NotImplementedException();
    }

    public void toggle_additional_input(bool available)
    {
        if (m_scroll_view != null)
            m_scroll_view.enabled = available;
    }
    #endregion

    #region internals
    private int get_index(ISortable data)
    {
        if (Data == null || data == null)
            return -1;

        return Array.IndexOf(Data, data);
    }

    private IEnumerator scroll_coroutine(int index)
    {
        ++DirtyCounter;
        yield return null;

        if (index >= 0)
            snap_to_index(index);

        --DirtyCounter;
        if (OnStoppedMoving != null)
            OnStoppedMoving();
    }
    #endregion
}
