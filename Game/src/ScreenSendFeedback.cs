using System;
using UnityEngine;

/// <summary>
/// The in-game form that sends the player's feedback by email, with the game's diagnostic info
/// attached so that support can answer it (a reply may come as a cloud patch: Main fetches one on
/// resume once an email was sent).
/// </summary>
public class ScreenSendFeedback : ScreenBase
{
    private const string SAVE_KEY_NUM_EMAIL_SENT = "ScreenSendFeedback::NumEmailSent";
    private const string EMAIL_FORMAT = "mailto:{0}?subject={1}&body={2}";

    [SerializeField] private string m_feedback_email;
    [SerializeField] private UIInput m_input_message;

    /// <summary>
    /// True when the device can send the feedback email from the game: it needs the network.
    /// </summary>
    public static bool IsAvailable
    {
        get { return NetworkStateManager.isConnected; }
    }

    public static int NumEmailSent
    {
        get { return SaveSystem.get_int(SAVE_KEY_NUM_EMAIL_SENT, 0); }
        private set { SaveSystem.set_int(SAVE_KEY_NUM_EMAIL_SENT, value); }
    }

    public void on_send_click()
    {
        string body = m_input_message.value + "\n\n" + GameMetrics.fetch_game_info();
        UIManager.open_url(string.Format(EMAIL_FORMAT, m_feedback_email, WWW.EscapeURL(PlayerManager.UserID), WWW.EscapeURL(body)));
        ++NumEmailSent;
        m_input_message.value = string.Empty;
        dismiss();
    }
}
