using System.Collections;
using UnityEngine;

/// <summary>
/// Confirms quitting, showing an interstitial first when online and ads are ready.
/// </summary>
public class PopupQuitGame : PopupBase {
    //--------------------------------------------------------------------------
    // Fields - serialized.

    [SerializeField] private GameObject m_display_transaction_in_progress;

    //--------------------------------------------------------------------------
    // Events.

    public void on_quit_game_click() {
        NGUITools.SetActive(m_display_transaction_in_progress, true);
        disable_input(this);

        // Offline the app quits immediately without trying an ad.
        if (NetworkStateManager.isConnected) {
            StartCoroutine(quit_coroutine());
        }
        else {
            quit();
        }
    }

    //--------------------------------------------------------------------------
    // Methods - overrides.

    protected override void on_show_start() {
        base.on_show_start();
        // Progress is saved as soon as the popup opens, before the player chooses to quit.
        Main.save(false);
    }

    //--------------------------------------------------------------------------

    private IEnumerator quit_coroutine() {
        // Our display_transaction_in_progress component is active the same frame we enable this popup, so wait for the
        //  next frame - our game will already be frozen even though we are currently coroutining.
        yield return null;

        if (global::AdSystem.IsInitialized) {
            // The callback restores the popup's input and closes it if the ad flow hands back
            // instead of quitting.
            global::AdManager.show_interstitial_and_quit(on_quit_cancelled);
        }
        else {
            quit();
        }
    }

    private void on_quit_cancelled() {
        NGUITools.SetActive(m_display_transaction_in_progress, false);
        enable_input(this);
        dismiss();
    }

    private static void quit() {
        Application.Quit();
    }
}
