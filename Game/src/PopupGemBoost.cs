/*
 * Shows the gem boost panel, where the player spends premium currency to start or top up a timed
 * income multiplier read from GemBoostManager. Each refresh fills the labels for one of two
 * states, boost running or not, and restarts the inherited timer. A purchase runs a coroutine that
 * animates the remaining time up to the new total. While that coroutine is tracked in
 * m_refilling_coroutine, refresh and on_timer_changed leave the timer and progress bar to it. The
 * field is cleared when the animation ends and when the popup is dismissed.
 */
using System.Collections;
using UnityEngine;

public class PopupGemBoost : PopupBase {
    #region Fields

    [SerializeField]
    private UIButton m_button_activate;
    [SerializeField]
    private UILabel m_label_multiplier_current;
    [SerializeField]
    private UILabel m_label_multiplier_next;
    [SerializeField]
    private UILabel m_label_activate_cost;
    [SerializeField]
    private UILabel m_label_description;
    [SerializeField]
    private UISprite m_progress_bar;
    /// <summary>
    /// Separate bar that grows from 0 to 1 over m_refill_duration seconds while a refill plays. It
    /// is shown only for that time.
    /// </summary>
    [SerializeField]
    private UISprite m_progress_bar_refill;
    [SerializeField]
    private float m_refill_duration;

    /// <summary>
    /// Set only when the refill animation will really run. A non-null value stops refresh from
    /// restarting the timer and stops on_timer_changed from setting the bar.
    /// </summary>
    private Coroutine m_refilling_coroutine;
    #endregion

    public Transform ButtonActivateTransform {
        get { return m_button_activate != null ? m_button_activate.transform : null; }
    }

    /// <summary>
    /// If the player cannot afford the boost, the premium currency popup opens instead of a
    /// purchase.
    /// </summary>
    public void on_activate_click() {
        if (PlayerResourceManager.has_amount(PlayerResourceType.CurrencyPremium, GemBoostManager.Instance.ActivateCost)) {
            purchase();
        } else {
            PopupManager.show<PopupCurrencyPremium>(UIShowSource.Untracked);
        }
    }

    #region PopupBase

    protected override void on_show_start() {
        base.on_show_start();
        refresh();
    }

    protected override void on_dismiss_start() {
        base.on_dismiss_start();
        // Clearing the handle lets the refresh on the next show take its normal timer path.
        m_refilling_coroutine = null;
    }

    protected override void fetch_seconds() {
        // The inherited timer counts down from the manager's remaining boost seconds.
        m_seconds = GemBoostManager.Instance.SecondsRemaining;
    }

    protected override void on_timer_complete() {
        base.on_timer_complete();
        refresh();
    }

    protected override void purchase() {
        GemBoostManager.Instance.activate_boost();
        // StartCoroutine runs the body up to its first yield at once. With no duration or no
        // active boost, it has already cleared the field and refreshed by the time it returns. The
        // condition below keeps a finished coroutine from being stored.
        Coroutine refilling = StartCoroutine(refill_coroutine());
        if (m_refill_duration > float.Epsilon && GemBoostManager.Instance.SecondsRemaining > 0) {
            m_refilling_coroutine = refilling;
        }
    }
    #endregion

    private void refresh() {
        // Timer callbacks can arrive while the popup is hidden. Its labels are then left alone.
        if (!gameObject.activeSelf) {
            return;
        }
        bool is_boosting = GemBoostManager.Instance.SecondsRemaining > 0;
        // Integer division drops any part hour. For example, a duration of 14400 with
        // SECONDS_PER_HOUR 3600 gives 4, and 5400 gives 1.
        int hours = ABVariables.GEM_BOOST_DURATION.Value / (int)StringDefinitions.SECONDS_PER_HOUR;
        if (is_boosting) {
            m_label_description.text = string.Format("Refill Your {0} Hour Profit Boost!", hours);
            m_label_multiplier_next.text = string.Format("Refill Your {0}X Boost!", GemBoostManager.Instance.IncomeCoefficientNext);
        } else {
            m_label_description.text = string.Format("Turn on Your {0} Hour Profit Boost!", hours);
            m_label_multiplier_next.text = string.Format("Turn on Your {0}X Boost!", GemBoostManager.Instance.IncomeCoefficientNext);
        }
        NGUITools.SetActive(m_progress_bar, is_boosting);
        m_label_activate_cost.text = StringDefinitions.double_to_string(GemBoostManager.Instance.ActivateCost, 2, true);
        // While boosting the label shows the multiplier in effect. Otherwise it shows the one that
        // activating would give.
        double profit_multiplier = is_boosting ? GemBoostManager.Instance.IncomeCoefficientCurrent : GemBoostManager.Instance.IncomeCoefficientNext;
        m_label_multiplier_current.text = string.Format("{0}x", profit_multiplier);
        // During a refill the coroutine drives the timer label itself, so starting the timer here
        // would fight it.
        if (m_refilling_coroutine != null) {
            return;
        }
        if (is_boosting) {
            start_timer();
        } else {
            m_label_timer.text = StringDefinitions.build_timer(0);
        }
    }

    private IEnumerator refill_coroutine() {
        if (m_refill_duration <= float.Epsilon || GemBoostManager.Instance.SecondsRemaining <= 0) {
            m_refilling_coroutine = null;
            refresh();
            yield break;
        }
        m_button_activate.IsAvailable = false;
        m_progress_bar_refill.fillAmount = 0;
        NGUITools.SetActive(m_progress_bar_refill, true);
        // m_seconds still holds the time from before activate_boost. The animation starts from
        // that value.
        double seconds_remaining_start = m_seconds;
        float refill_time = 0;
        while (refill_time < m_refill_duration) {
            yield return null;
            refill_time += Time.deltaTime;
            float refill_progress = refill_time / m_refill_duration;
            m_progress_bar_refill.fillAmount = refill_progress;
            // Linear blend from the old time to the new time. For example, a start of 1000, a new
            // total of 15400 and progress 0.5 give 8200.
            m_seconds = seconds_remaining_start + refill_progress * (GemBoostManager.Instance.SecondsRemaining - seconds_remaining_start);
            m_label_timer.text = StringDefinitions.build_timer(m_seconds);
        }
        m_progress_bar.fillAmount = 1;
        NGUITools.SetActive(m_progress_bar_refill, false);
        m_refilling_coroutine = null;
        refresh();
    }

    protected override void on_timer_changed() {
        if (m_refilling_coroutine != null) {
            return;
        }
        // Fraction of a full boost still left. For example, 12960 of 14400 seconds gives 0.9.
        m_progress_bar.fillAmount = (float)(GemBoostManager.Instance.SecondsRemaining / ABVariables.GEM_BOOST_DURATION.Value);
        // The boost can be refilled only while less than 90% of it remains, so 0.9 disables the
        // button.
        m_button_activate.IsAvailable = m_progress_bar.fillAmount < 0.9f;
    }
}
