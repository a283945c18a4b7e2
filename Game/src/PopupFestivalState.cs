/*
 * A popup announcing the festival phase (preview, active or concluding) once per phase for each
 * festival date. show_if_pending opens it only when it is pending, the festival is available and
 * the current phase has not been viewed. Dismissing marks the current phase as viewed in
 * SaveSystem. Save keys join a fixed prefix, the phase name and the festival date A/B value with
 * its whitespace removed, so a different date value produces different keys. The timer shows the
 * time remaining and changes colour under 48 hours.
 */
using UnityEngine;

public class PopupFestivalState : PopupBase
{
    private const string SAVE_KEY_BASE = "PopupFestivalState::";

    [SerializeField] private GameObject m_display_active;
    [SerializeField] private GameObject m_display_concluding;
    [SerializeField] private GameObject m_display_preview;
    [SerializeField] private UILabel[] m_label_timers;

    #region Static

    public static bool IsPending { get; set; }

    public static bool show_if_pending(UIShowSource source)
    {
        // When an early return happens, IsPending stays set, so a later call can try again.
        if (!IsPending)
            return false;

        if (!FestivalManager.IsAvailable)
            return false;

        if (is_viewed(FestivalManager.FeatureState))
            return false;

        PopupManager.show<PopupFestivalState>(source);
        IsPending = false;
        return true;
    }

    public static bool is_viewed(FeatureState festival_state)
    {
        return SaveSystem.get_bool(get_save_key(festival_state));
    }

    private static void set_viewed(FeatureState festival_state)
    {
        SaveSystem.set_bool(get_save_key(festival_state), true);
    }

    private static string s_save_key_active = string.Empty;
    private static string s_save_key_concluding = string.Empty;
    private static string s_save_key_preview = string.Empty;

    private static string get_save_key(FeatureState festival_state)
    {
        // All three keys are built together on first use and then cached in statics, so the date
        // value is read only once.
        if (string.IsNullOrEmpty(s_save_key_active))
        {
            s_save_key_active = build_save_key(FeatureState.Active);
            s_save_key_concluding = build_save_key(FeatureState.Concluding);
            s_save_key_preview = build_save_key(FeatureState.Preview);
        }

        switch (festival_state)
        {
            case FeatureState.Active:
                return s_save_key_active;
            case FeatureState.Concluding:
                return s_save_key_concluding;
            case FeatureState.Preview:
                return s_save_key_preview;
        }

        // Any other state maps to the empty key.
        return string.Empty;
    }

    private static string build_save_key(FeatureState festival_state)
    {
        // Example shape: the prefix, then the phase name, then the date value with its spaces
        // stripped.
        return (SAVE_KEY_BASE + EnumCache.FEATURE_STATE[festival_state] + GameHelperTycoon.remove_whitespace(ABVariables.FESTIVAL_DATE_ACTIVE.Value));
    }

    #endregion

    #region PopupBase

    protected override void on_show_start()
    {
        base.on_show_start();

        FeatureState festival_state = FestivalManager.FeatureState;

        NGUITools.SetActive(m_display_active, (festival_state == FeatureState.Active));
        NGUITools.SetActive(m_display_concluding, (festival_state == FeatureState.Concluding));
        NGUITools.SetActive(m_display_preview, (festival_state == FeatureState.Preview));

        start_timer();
    }

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        // Marks the phase current at dismissal as viewed, so that phase will not show again.
        set_viewed(FestivalManager.FeatureState);
    }

    protected override void fetch_seconds()
    {
        m_seconds = FestivalManager.SecondsRemaining;
        // 172800 seconds is 48 hours; below that, the flag passed to set_timer_color is true.
        UIHelper.set_timer_color(m_label_timer, (m_seconds < 172800d));
        UIHelper.set_timer_color(m_label_timers, (m_seconds < 172800d));
    }

    protected override void on_timer_changed()
    {
        // Copies the main timer text into the extra labels.
        UIHelper.set_value(m_label_timers, m_label_timer.text);
    }

    protected override void add_listeners()
    {
        base.add_listeners();

        FestivalManager.on_festival_state_changed_event += on_festival_state_changed_listener;
    }

    #endregion

    #region Event Handlers

    private void on_festival_state_changed_listener()
    {
        dismiss();
    }

    #endregion
}
