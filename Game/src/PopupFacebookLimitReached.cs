/*
 * A popup telling the player that a Facebook limit is reached, with an app-invite variant and a
 * request variant, plus a countdown. show reads a bool from the first argument and stores it
 * before running the base show. on_show_start then picks the matching display and starts the
 * timer, whose seconds come from the crate-key resource wait.
 */
using UnityEngine;

public class PopupFacebookLimitReached : PopupBase
{
    [SerializeField] private GameObject m_display_max_invite;
    [SerializeField] private GameObject m_display_max_request;

    private bool m_is_app_invite;

    #region MonoBehaviour

    public override void show(params object[] args)
    {
        // With no arguments the popup is not shown; only an error is logged.
        if (args.Length > 0)
        {
            invoke_show(
                GameHelperTycoon.get_bool(args, 0),
                args
            );
        }
        else
        {
            Debug.LogError("PopupFacebookLimitReached::show - invalid argument(s).");
        }
    }
    
    #endregion

    #region PopupBase

    protected override void on_show_start()
    {
        base.on_show_start();

        NGUITools.SetActive(m_display_max_invite, m_is_app_invite);
        NGUITools.SetActive(m_display_max_request, !m_is_app_invite);

        start_timer();
    }

    protected override void fetch_seconds()
    {
        m_seconds = FacebookRewardManager.get_seconds_remaining(EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CrateKey]);
    }

    #endregion

    #region Internal

    private void invoke_show(bool is_app_invite, params object[] args)
    {
        // The flag is stored before base.show so it is already in place when showing starts.
        m_is_app_invite = is_app_invite;

        base.show(args);
    }

    #endregion
}
