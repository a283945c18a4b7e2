/*
 * Popup that dismisses itself a serialized number of seconds after it starts showing.
 */
using UnityEngine;

public class PopupTimed : PopupBase {
    #region Fields

    [SerializeField] private float m_dismiss_delay = 0.0f;

    #endregion

    #region Overridden Methods

    protected override void on_show_start() {
        base.on_show_start();

        GameHelperTycoon.wait_to_call(this, dismiss, m_dismiss_delay);
    }

    #endregion
}
