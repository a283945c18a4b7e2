/*
 * Adds screen-wide hooks on top of UIBase: one static callback and two static events report each
 * screen's show and dismiss. On show, the callback runs before the base show step and
 * on_screen_show_event runs after it. On dismiss, the event fires after the base step. While its
 * listeners are added, every screen also hears each popup dismissal.
 */
using System;
using UnityEngine;

// The base of every screen. ScreenManager keeps the shown screens on a stack.
public abstract class ScreenBase : UIBase
{
    public static event Action<ScreenBase> on_screen_show_event;
    public static event Action<ScreenBase> on_screen_dismiss_event;

    private static Action<ScreenBase> s_on_show;

    #region static methods
    /// <summary>
    /// The registered callback runs at the start of every screen show, before on_screen_show_event.
    /// </summary>
    public static void register_on_show(Action<ScreenBase> on_show)
    {
        // Assignment replaces any earlier callback, so only the latest registration runs, and
        // passing null turns it off.
        s_on_show = on_show;
    }
    #endregion

    #region public methods
    public virtual void refresh()
    {
    }

    public void disable_input()
    {
        disable_input(this);
    }

    public void enable_input()
    {
        enable_input(this);
    }
    #endregion

    #region events
    protected override void on_show_start()
    {
        if (s_on_show != null)
            s_on_show(this);

        base.on_show_start();

        if (on_screen_show_event != null)
            on_screen_show_event(this);
    }

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        if (on_screen_dismiss_event != null)
            on_screen_dismiss_event(this);
    }

    protected override void add_listeners()
    {
        base.add_listeners();

        // The popup event is static, so this listener hears every popup's dismissal;
        // remove_listeners drops the same subscription.
        PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
    }

    protected override void remove_listeners()
    {
        base.remove_listeners();

        PopupBase.on_popup_dismiss_event -= on_popup_dismiss_listener;
    }
    #endregion

    #region listeners
    /// <summary>
    /// Does nothing here; subclasses override it to react when a popup closes.
    /// </summary>
    protected virtual void on_popup_dismiss_listener(PopupBase popup)
    {
    }
    #endregion
}
