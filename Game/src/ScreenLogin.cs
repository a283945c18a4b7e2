/*
 * Title screen that offers Facebook login, play, settings and, on iOS only, a restore-purchases
 * button. Showing it fades out the current music, queues the title track and refreshes the
 * buttons. Login results from Facebook trigger a refresh while the screen is showing, so the
 * Facebook button hides once logged in. Each restore tap attaches a pair of one-shot result
 * handlers, then starts the restore.
 */
using UnityEngine;

public class ScreenLogin : ScreenBase {
    #region UI

    [SerializeField]
    private UIButton m_button_facebook;
    [SerializeField]
    private UIButton m_button_restore;

    public void on_facebook_info_click() {
        PopupManager.show<PopupFacebookInfo>(UIShowSource.Untracked);
    }

    public void on_facebook_click() {
        // When offline the player sees the no-internet popup, and when Facebook is not initialized
        // the tap does nothing at all.
        if (!NetworkStateManager.isConnected) {
            PopupManager.show<PopupNoInternet>(UIShowSource.Untracked);
            return;
        }
        if (!GCFacebookManager.Instance.IsInitialized) {
            return;
        }
        PopupManager.show<PopupFacebookConnecting>(UIShowSource.Untracked);
    }

    public void on_play_click() {
        dismiss();
    }

    public void on_restore_click() {
        // Removing before adding stops repeated taps from stacking duplicate handlers.
        IAPHelper.OnRestoreTransactionsFailedEvent -= store_kit_restore_transactions_failed_event;
        IAPHelper.OnRestoreTransactionsFailedEvent += store_kit_restore_transactions_failed_event;
        IAPHelper.OnRestoreTransactionsFinishedEvent -= store_kit_restore_transactions_finished_event;
        IAPHelper.OnRestoreTransactionsFinishedEvent += store_kit_restore_transactions_finished_event;
        IAPHelper.restore_transactions();
    }

    public void on_settings_click() {
        ScreenManager.show<ScreenSettings>(UIShowSource.Untracked);
    }
    #endregion
    #region ScreenBase

    /// <summary>
    /// Back navigation asks whether to quit the game instead of leaving the screen, and always
    /// reports the back press as handled.
    /// </summary>
    public override bool navigate_backwards() {
        PopupManager.show<PopupQuitGame>(UIShowSource.Untracked);
        return true;
    }

    public override void refresh() {
        base.refresh();
        NGUITools.SetActive(m_button_facebook, !GCFacebookManager.Instance.IsLoggedIn);
        // The restore button is shown only on iOS.
        NGUITools.SetActive(m_button_restore, Platforms.IsiOS);
    }

    protected override void on_show_start() {
        base.on_show_start();
        // The title music starts only after the current track has finished fading out.
        float time_to_stop = SoundManager.Instance.stop_music(true);
        GameHelper.wait_to_call(this, () => {
            SoundManager.Instance.play_music(SoundType.MusicTitle, true, 0, true);
        }, time_to_stop);
        refresh();
    }
    #endregion

    protected override void add_listeners() {
        base.add_listeners();
        // Both login listeners ignore events while the screen is hidden, and then the next show
        // calls refresh anyway.
        GCFacebookManager.on_login_complete_event += on_login_complete_listener;
        GCFacebookManager.on_login_failed_event += on_login_failed_listener;
    }

    private void on_login_complete_listener() {
        if (IsShowing) {
            refresh();
        }
    }

    /// <summary>
    /// The failure message is unused, and refresh only re-reads the login state, so the Facebook
    /// button stays visible after a failure.
    /// </summary>
    private void on_login_failed_listener(string message) {
        if (IsShowing) {
            refresh();
        }
    }

    private void store_kit_restore_transactions_failed_event(string error) {
        // Both handlers are removed whichever way the restore ends, so each restore gets exactly
        // one result popup.
        IAPHelper.OnRestoreTransactionsFailedEvent -= store_kit_restore_transactions_failed_event;
        IAPHelper.OnRestoreTransactionsFinishedEvent -= store_kit_restore_transactions_finished_event;
        PopupManager.show<PopupGenericMessage>(string.Empty, "Failed to restore purchases.", UIShowSource.Untracked);
    }

    /// <summary>
    /// On success the purchase-restored popup is shown instead of the failure message.
    /// </summary>
    private void store_kit_restore_transactions_finished_event() {
        IAPHelper.OnRestoreTransactionsFailedEvent -= store_kit_restore_transactions_failed_event;
        IAPHelper.OnRestoreTransactionsFinishedEvent -= store_kit_restore_transactions_finished_event;
        PopupManager.show<PopupPurchaseRestored>(UIShowSource.Untracked);
    }
}
