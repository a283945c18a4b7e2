using UnityEngine;

/// <summary>
/// A row of a UIScrollableBase list. The list hands each widget one entry of its data; the widget
/// shows that entry in refresh().
/// </summary>
public abstract class WidgetScrollable : MonoBehaviour
{
    public ISortable Data { get; private set; }
    public UIBase Owner { get; private set; }

    #region public methods
    public void populate(UIBase owner, ISortable data)
    {
        Owner = owner;
        Data = data;
        refresh();
    }

    public virtual void refresh()
    {
    }
    #endregion
}
