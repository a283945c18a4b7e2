/*
 * A reusable popup that takes a title and two message strings from its show arguments. It sets the
 * labels and hides empty messages before running the base show.
 */
using UnityEngine;

public class PopupGenericMessage : PopupBase
{
    [SerializeField] protected UILabel   m_label_title;
    [SerializeField] protected UILabel[] m_label_message_00;
    [SerializeField] protected UILabel[] m_label_message_01;

    #region MonoBehaviour

    public override void show(params object[] args)
    {
        if (args.Length > 0)
        {
            invoke_show(
                GameHelperTycoon.get_string(args, 0),
                GameHelperTycoon.get_string(args, 1),
                GameHelperTycoon.get_string(args, 2),
                args
            );
        }
        else
        {
            // With no arguments the popup is not shown.
            Debug.LogError("PopupGenericMessage::show - invalid argument(s).");
        }
    }

    #endregion

    #region Internal

    private void invoke_show(string title, string message_00, string message_01, params object[] args)
    {
        UIHelper.set_value(m_label_title, title);
        UIHelper.set_value(m_label_message_00, message_00);
        UIHelper.set_value(m_label_message_01, message_01);

        // A null or empty message hides its whole label array.
        NGUITools.SetActive(m_label_message_00, !string.IsNullOrEmpty(message_00));
        NGUITools.SetActive(m_label_message_01, !string.IsNullOrEmpty(message_01));

        base.show(args);
    }

    #endregion
}
