using System;
using UnityEngine;

/// <summary>
/// Asks the player to confirm spending premium currency: a title and a description. OnConfirm runs
/// on confirm; a decline raises on_popup_confirmation_premium_decline_event.
/// </summary>
public class PopupConfirmationPremium : PopupBase
{
    public static event Action on_popup_confirmation_premium_decline_event;

    [SerializeField] private UILabel m_label_title;
    [SerializeField] private UILabel m_label_description;

    /// <summary>
    /// Runs once on the next confirm, then is cleared.
    /// </summary>
    public static Action OnConfirm { get; set; }

    #region public methods
    /// <summary>
    /// Arguments are title and description, in that order, then the show source.
    /// </summary>
    public override void show(params object[] args)
    {
        UIHelper.set_value(m_label_title, args.get_string(0, string.Empty));
        UIHelper.set_value(m_label_description, args.get_string(1, string.Empty));

        base.show(args);
    }

    public void on_confirm_click()
    {
        Action on_confirm = OnConfirm;
        OnConfirm = null;

        dismiss();

        if (on_confirm != null)
            on_confirm();
    }

    public void on_decline_click()
    {
        OnConfirm = null;

        dismiss();

        if (on_popup_confirmation_premium_decline_event != null)
            on_popup_confirmation_premium_decline_event();
    }
    #endregion
}
