/*
 * Shows and hides a feature's info panel and times how long it stays up. show() stamps Time.time,
 * and dismiss() turns the elapsed time into SecondsShown before it fires the static dismiss event,
 * so listeners read a current duration.
 */
using System;
using UnityEngine;

/// <summary>
/// A panel that explains a feature. It reports, when dismissed, how long it was shown.
/// </summary>
public class WidgetFeatureInfo : MonoBehaviour
{
    public static event Action<WidgetFeatureInfo> on_feature_info_dismiss_event;

    [SerializeField] protected FeatureInfoType m_feature_info_type = FeatureInfoType.Invalid;

    /// <summary>
    /// Game time at the last show(); SecondsShown is measured from it.
    /// </summary>
    private float m_time_show;

    public FeatureInfoType FeatureInfoType { get { return m_feature_info_type; } }
    public float SecondsShown { get; private set; }

    #region public methods
    public virtual void show()
    {
        m_time_show = Time.time;
        SecondsShown = 0f;
        NGUITools.SetActive(gameObject, true);
    }

    public virtual void dismiss()
    {
        SecondsShown = Time.time - m_time_show;
        NGUITools.SetActive(gameObject, false);

        // Listeners get the panel itself, so they can read its type and SecondsShown.
        if (on_feature_info_dismiss_event != null)
            on_feature_info_dismiss_event(this);
    }
    #endregion
}
