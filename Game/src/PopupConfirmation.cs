using System;
using UnityEngine;

/// <summary>
/// Asks the player to confirm a choice: a title, a description and a secondary description, with
/// confirm and decline buttons. An Action among the show arguments runs on confirm.
/// </summary>
public class PopupConfirmation : PopupBase
{
    [SerializeField] protected UILabel m_label_title;
    [SerializeField] protected UILabel m_label_description;
    [SerializeField] protected UILabel m_label_description_secondary;

    private Action m_on_confirm;

    public DescisionState DescisionState { get; protected set; }

    #region public methods
    /// <summary>
    /// Arguments are title, description and secondary description, in that order, then an
    /// optional Action to run on confirm and the show source.
    /// </summary>
    public override void show(params object[] args)
    {
        string secondary = args.get_string(2, string.Empty);

        UIHelper.set_value(m_label_title, args.get_string(0, string.Empty));
        UIHelper.set_value(m_label_description, args.get_string(1, string.Empty));
        UIHelper.set_value(m_label_description_secondary, secondary);
        NGUITools.SetActive(m_label_description_secondary, !string.IsNullOrEmpty(secondary));

        m_on_confirm = args.get<Action>();
        DescisionState = DescisionState.None;

        base.show(args);
    }

    public virtual void invoke_confirm_callback()
    {
        if (m_on_confirm != null)
            m_on_confirm();
    }

    public void on_confirm_click()
    {
        invoke_confirm_callback();
        dismiss();
    }

    public void on_decline_click()
    {
        dismiss();
    }
    #endregion
}
