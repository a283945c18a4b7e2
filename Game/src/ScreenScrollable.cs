/*
 * Base for screens whose content is a UIScrollableBase on the same GameObject, which
 * RequireComponent ensures. Awake finds that component and calls setup(this) on it, subclasses
 * supply the rows through fetch_data, and refresh and extra input toggling are forwarded to it.
 */
using System;

[UnityEngine.RequireComponent(typeof(UIScrollableBase))]
public abstract class ScreenScrollable : ScreenBase
{
    protected UIScrollableBase m_scrollable_base;
    
    /// <summary>
    /// Dirty whenever the component's counter is above zero.
    /// </summary>
    public bool IsScrollableDirty  { get { return m_scrollable_base.DirtyCounter > 0; } }

    public override void refresh()
    {
        m_scrollable_base.refresh();
    }

    protected override void toggle_additional_input(bool available)
    {
        m_scrollable_base.toggle_additional_input(available);
    }

    /// <summary>
    /// If the current data is null or empty, a rebuild is forced and delay_callback is honoured.
    /// Otherwise the callback is dropped and the list is only rebuilt when the caller marks it
    /// dirty; a clean call just refreshes.
    /// </summary>
    protected void refresh_scrollable_base(bool is_data_dirty = false, Action delay_callback = null)
    {
        if(GameHelperTycoon.is_null_empty(m_scrollable_base.Data))
        {
            is_data_dirty = true;
        }
        else
        {
            delay_callback = null;
        }
        
        if(!is_data_dirty)
        {
            m_scrollable_base.refresh();
            return;
        }
        
        // The scroll index is read before the rebuild, so the snap afterwards restores the
        // position.
        int scroll_index = m_scrollable_base.ScrollIndex;

        if(delay_callback == null)
        {
            m_scrollable_base.rebuild(fetch_data());
            m_scrollable_base.snap_to_index(scroll_index);
        }
        else
        {
            // The delayed path rebuilds after 0.1 seconds and then runs the callback.
            GameHelperTycoon.wait_to_call(this, () =>
            {
                m_scrollable_base.rebuild(fetch_data());
                m_scrollable_base.snap_to_index(scroll_index);
                
                if(delay_callback != null)
                {
                    delay_callback();
                }
            }, 0.1f);

        }
    }

    protected abstract ISortable[] fetch_data();

    protected override void Awake()
    {
        base.Awake();
        m_scrollable_base = gameObject.GetComponent<UIScrollableBase>();
        // setup is given this screen, and its fetch_data override supplies the rows.
        m_scrollable_base.setup(this);
    }
}
