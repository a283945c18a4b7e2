// Stand-in for the NGUI UI library: the layout components UIGrid, UITable, UIScrollView (with this game's
// set_y_clamp) and UIAnchor, laying children out by their transforms: nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = false;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    private bool m_reposition = false;

    public bool repositionNow { set { if (value) { m_reposition = true; enabled = true; } } }

    #region methods
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
                list.Add(t);
        }

        if (sorting == Sorting.Alphabetic)
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal)
            list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical)
            list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        else if (sorting == Sorting.Custom && onCustomSort != null)
            list.Sort(onCustomSort);

        return list;
    }

    public void Reposition()
    {
        m_reposition = false;

        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;

        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            float depth = t.localPosition.z;

            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);

            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        if (onReposition != null)
            onReposition();
    }
    #endregion

    #region messages
    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        if (m_reposition)
            Reposition();

        enabled = false;
    }
    #endregion
}

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public UIGrid.Sorting sorting = UIGrid.Sorting.None;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    private bool m_reposition = false;

    public bool repositionNow { set { if (value) { m_reposition = true; enabled = true; } } }

    #region methods
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
                list.Add(t);
        }

        if (sorting == UIGrid.Sorting.Alphabetic)
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == UIGrid.Sorting.Custom && onCustomSort != null)
            list.Sort(onCustomSort);

        return list;
    }

    /// <summary>
    /// Each child is sized by its own UIWidget's localSize, or zero without one, rather than by the
    /// bounds of its whole hierarchy as NGUI measures them. Columns are not aligned to their widest
    /// cell, so with padding 5 a 100 wide cell puts the next cell at x 110 plus 5.
    /// </summary>
    public void Reposition()
    {
        m_reposition = false;

        List<Transform> list = GetChildList();
        float x = 0f;
        float y = 0f;
        float row_height = 0f;
        int column = 0;

        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            UIWidget widget = t.GetComponent<UIWidget>();
            Vector2 size = widget != null ? widget.localSize : Vector2.zero;

            t.localPosition = new Vector3(x + padding.x, direction == Direction.Down ? -y - padding.y : y + padding.y, t.localPosition.z);

            x += size.x + padding.x * 2f;
            row_height = Mathf.Max(row_height, size.y + padding.y * 2f);

            if (columns > 0 && ++column >= columns)
            {
                column = 0;
                x = 0f;
                y += row_height;
                row_height = 0f;
            }
        }

        if (onReposition != null)
            onReposition();
    }
    #endregion

    #region messages
    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void LateUpdate()
    {
        if (m_reposition)
            Reposition();

        enabled = false;
    }
    #endregion
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    /// <summary>
    /// Stored only: no drag input is handled, so movement, restrictWithinPanel and
    /// disableDragIfFits change nothing, unlike NGUI.
    /// </summary>
    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits = false;

    private UIPanel m_panel;
    private Vector3 m_position_start;
    private bool m_is_y_clamped = false;
    private float m_y_min;
    private float m_y_max;

    public UIPanel panel { get { if (m_panel == null) m_panel = GetComponent<UIPanel>(); return m_panel; } }

    #region methods
    public void set_y_clamp(float min, float max)
    {
        m_is_y_clamped = true;
        m_y_min = min;
        m_y_max = max;
        MoveRelative(Vector3.zero);
    }

    public void MoveRelative(Vector3 relative)
    {
        Vector3 position = transform.localPosition + relative;

        if (m_is_y_clamped)
            position.y = m_position_start.y + Mathf.Max(m_y_min, Mathf.Min(position.y - m_position_start.y, m_y_max));

        relative = position - transform.localPosition;
        transform.localPosition = position;

        if (panel != null)
            panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
    }

    /// <summary>
    /// Moves back to the position recorded in Awake. NGUI instead recomputes the content bounds and
    /// scrolls to the starting edge.
    /// </summary>
    public void ResetPosition()
    {
        MoveRelative(m_position_start - transform.localPosition);
    }
    #endregion

    #region messages
    private void Awake()
    {
        m_position_start = transform.localPosition;
    }
    #endregion
}

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    /// <summary>
    /// Stored only: nothing moves the object to this side each frame, as NGUI's anchor does.
    /// </summary>
    public Side side = Side.Center;
}
