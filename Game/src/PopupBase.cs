/*
 * Adds a faded popup background to every popup while it is shown, plus static show and dismiss
 * events that are raised after the base UI step has run.
 */
using System;
using UnityEngine;

// The base of every popup. PopupManager instantiates popups and shows them over the screens.
public abstract class PopupBase : UIBase
{
    public static event Action<PopupBase> on_popup_show_event;
    public static event Action<PopupBase> on_popup_dismiss_event;

    #region virtual functions
    protected virtual void purchase()
    {
    }
    #endregion

    #region events
    protected override void on_show_start()
    {
        // The background is turned on before the base show step, and turned off before the base
        // dismiss step in on_dismiss_start.
        UIManager.enable_faded_background(this, FadedBackgroundType.Popup);

        base.on_show_start();

        if (on_popup_show_event != null)
            on_popup_show_event(this);
    }

    protected override void on_dismiss_start()
    {
        UIManager.disable_faded_background(this, FadedBackgroundType.Popup);

        base.on_dismiss_start();

        if (on_popup_dismiss_event != null)
            on_popup_dismiss_event(this);
    }
    #endregion
}
