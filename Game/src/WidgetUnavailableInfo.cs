using System;
using UnityEngine;

/// <summary>
/// A tooltip shown beside a locked button, saying why it is unavailable.
/// </summary>
public class WidgetUnavailableInfo : MonoBehaviour
{
    [SerializeField] private UILabel m_label = null;

    private Action<WidgetUnavailableInfo> m_on_hide_complete;

    public Transform Anchor { get; private set; }

    #region public methods
    /// <summary>
    /// Shows the text beside the anchor; on_hide_complete runs once the widget has hidden.
    /// </summary>
    public void show(Transform anchor, string text, Action<WidgetUnavailableInfo> on_hide_complete)
    {
        Anchor = anchor;
        m_on_hide_complete = on_hide_complete;

        UIHelper.set_value(m_label, text);
        if (anchor != null)
            transform.position = anchor.position;

        NGUITools.SetActive(gameObject, true);
    }

    public void hide()
    {
        NGUITools.SetActive(gameObject, false);

        Action<WidgetUnavailableInfo> on_hide_complete = m_on_hide_complete;
        m_on_hide_complete = null;
        if (on_hide_complete != null)
            on_hide_complete(this);
    }

    /// <summary>
    /// Releases the widget; UIBase creates a new one for the next anchor.
    /// </summary>
    public void return_to_pool(bool is_instant)
    {
        m_on_hide_complete = null;
        Destroy(gameObject);
    }
    #endregion
}
