using System;
using System.Collections;
using UnityEngine;

// The base of every toast: a small notice on one side of the HUD, kept by the Toaster. A toast
// shows while it is relevant, waits, and dismisses itself.
public abstract class ToastBase : UIBase
{
    public static event Action<ToastBase> on_show_tweens_finished_event;
    public static event Action<ToastBase> on_dismiss_tweens_finished_event;
    public static event Action<ToastBase> on_toast_click_event;

    [SerializeField] protected Toaster.Side m_side = Toaster.Side.Invalid;
    [SerializeField] protected Priority m_priority = Priority.Low;

    protected float m_remaining_wait;

    public Toaster.Side Side { get { return m_side; } }
    public Priority Priority { get { return m_priority; } }
    public bool IsTweening { get; private set; }

    #region public methods
    public virtual void on_click()
    {
        if (on_toast_click_event != null)
            on_toast_click_event(this);
    }

    public virtual bool is_relevant()
    {
        return true;
    }

    public void set_to_ultra_priority()
    {
        m_priority = Priority.Ultra;
    }
    #endregion

    #region virtual functions
    protected virtual void on_show_tweens_finished()
    {
        if (on_show_tweens_finished_event != null)
            on_show_tweens_finished_event(this);
    }

    protected virtual IEnumerator on_wait()
    {
        yield break;
    }
    #endregion

    #region events
    protected override void on_show_start()
    {
        IsTweening = true;

        base.on_show_start();
    }

    protected override void on_show_tweens_complete()
    {
        base.on_show_tweens_complete();

        IsTweening = false;
        on_show_tweens_finished();
    }

    protected override void on_dismiss_start()
    {
        IsTweening = true;

        base.on_dismiss_start();
    }

    protected override void on_dismiss_complete()
    {
        base.on_dismiss_complete();

        IsTweening = false;
        if (on_dismiss_tweens_finished_event != null)
            on_dismiss_tweens_finished_event(this);
    }
    #endregion

    #region shared
    /// <summary>
    /// Counts m_remaining_wait down while the toast shows, then runs on_wait and dismisses the
    /// toast if it is still showing.
    /// </summary>
    protected IEnumerator waiting_coroutine()
    {
        while (m_remaining_wait > 0f && IsShowing)
        {
            yield return null;
            m_remaining_wait -= Time.deltaTime;
        }

        yield return StartCoroutine(on_wait());

        if (IsShowing)
            dismiss();
    }
    #endregion
}
