using System;
using UnityEngine;

/// <summary>
/// The in-game form that sends the player's feedback by email.
/// </summary>
public class ScreenSendFeedback : ScreenBase
{
    private const string SAVE_KEY_NUM_EMAIL_SENT = "ScreenSendFeedback::NumEmailSent";

    /// <summary>
    /// True when the device can send the feedback email from the game.
    /// </summary>
    public static bool IsAvailable
    {
        get { throw new NotImplementedException(); }
    }

    public static int NumEmailSent
    {
        get { return SaveSystem.get_int(SAVE_KEY_NUM_EMAIL_SENT, 0); }
        private set { SaveSystem.set_int(SAVE_KEY_NUM_EMAIL_SENT, value); }
    }
}
