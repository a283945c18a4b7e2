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

    [Serializable]
    private class WidgetPrefab
    {
        public string m_owner = null;
        public string m_widget = null;
    }

    [Serializable]
    private class WidgetPrefabs
    {
        public List<WidgetPrefab> m_entries = new List<WidgetPrefab>();
    }

    private const string WIDGET_PREFABS_PATH = "Prefabs/UIScrollableBase";
    private static WidgetPrefabs s_widget_prefabs = null;

    private UIBase m_owner;
    private float m_scroll_offset;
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
        get { return get_widget(ScrollIndex); }
    }

    #region public methods
    /// <summary>
    /// Without a widget prefab of its own, the list takes the one its owner's class is given in
    /// Resources/Prefabs/UIScrollableBase.json.
    /// </summary>
    public void setup(UIBase owner)
    {
        m_owner = owner;

        if (m_widget_prefab == null)
        {
            if (s_widget_prefabs == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(WIDGET_PREFABS_PATH);
                s_widget_prefabs = asset != null ? JsonUtility.FromJson<WidgetPrefabs>(asset.text) : new WidgetPrefabs();
            }

            WidgetPrefab entry = s_widget_prefabs.m_entries.Find(x => x.m_owner == owner.GetType().Name);
            if (entry != null)
                m_widget_prefab = Resources.Load<WidgetScrollable>(entry.m_widget);
        }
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
        m_scroll_offset = ScrollIndex * m_cell_height;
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
        int count = Data != null ? Data.Length : 0;
        float offset = m_scroll_offset + delta;
        if (is_restricted)
            offset = Mathf.Clamp(offset, 0f, m_cell_height * Mathf.Max(0, count - 1));

        if (Mathf.Approximately(offset, m_scroll_offset))
            return false;

        m_scroll_offset = offset;
        if (m_cell_height > 0f)
            ScrollIndex = Mathf.Clamp(Mathf.RoundToInt(offset / m_cell_height), 0, Mathf.Max(0, count - 1));

        return true;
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
