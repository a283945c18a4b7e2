/*
 * Asks the player to rebuild buildings for a prestige token or a premium price, and can open the
 * prestige screen afterwards. show takes an optional bool first argument, kept for the decline and
 * confirm paths. Paying goes through one of three branches. The static IsPending flag stays set
 * when the player could not pay, so show_if_pending can reopen the popup, and it is cleared on
 * decline or confirm.
 */
using System;
using UnityEngine;

public class PopupRebuild : PopupBase {
    //--------------------------------------------------------------------------
    // Events.

    public static event Action on_rebuild_decline_event;

    //--------------------------------------------------------------------------
    // Properties.

    public static bool IsPending { get; set; }

    //--------------------------------------------------------------------------
    // Fields - serialized.

    [SerializeField] private WidgetPlayerResource m_widget_player_resource;

    [SerializeField] private UILabel m_label_price;

    //--------------------------------------------------------------------------
    // Fields - runtime.

    private bool m_show_screen_prestige;

    public static bool show_if_pending(global::UIShowSource source) {
        if (!IsPending) {
            return false;
        }

        // Passes true so the prestige screen opens after a decline or a confirm. IsPending is not
        // cleared here but by those two paths.
        PopupManager.show<PopupRebuild>(true, source);
        return true;
    }

    //--------------------------------------------------------------------------
    // Events - UI events.

    public void on_purchase_click() {
        // A held token rebuilds at once. Without enough premium currency, the not-enough-currency
        // popup opens and IsPending stays set for a later reopen. Otherwise a premium confirmation
        // popup runs on_confirm when accepted.
        if (global::PlayerResourceManager.has_amount(PlayerResourceType.TokenPrestige)) {
            on_confirm();
        }
        else if (!PlayerResourceManager.has_amount(PlayerManager.PremiumPrestigePrice)) {
            PopupManager.show<PopupNotEnoughCurrency>(PlayerManager.PremiumPrestigePrice
                                                    , UIShowSource.PopupPrestigeConfirmationButtonReset);
            IsPending = true;
        }
        else {
            string message =
            global::Localization.Format("DESCRIPTION_CONFIRM_REBUILD"
                                      , StringDefinitions.build_string(global::PlayerManager.PremiumPrestigePrice));
            PopupManager.show<PopupConfirmationPremium>(global::Localization.Get("TITLE_CONFIRM_REBUILD")
                                                      , message
                                                      , UIShowSource.PopupRebuildButtonPurchase);
            PopupConfirmationPremium.OnConfirm = on_confirm;
        }
    }

    public void on_decline_click() {
        dismiss();
        IsPending = false;

        if (m_show_screen_prestige) {
            ScreenManager.show<ScreenPrestige>(UIShowSource.PopupRebuildButtonDecline);
        }

        if (on_rebuild_decline_event != null) {
            on_rebuild_decline_event();
        }
    }

    //--------------------------------------------------------------------------
    // Methods - overrides.

    protected override void on_show_start() {
        base.on_show_start();

        bool has_token = global::PlayerResourceManager.get_amount(PlayerResourceType.TokenPrestige) > 0;

        // The token resource widget shows only when a token is held, and the price then reads as
        // free.
        NGUITools.SetActive(m_widget_player_resource, has_token);
        UIHelper.set_value(m_label_price, has_token ? Localization.Get("LABEL_FREE")
                                                    : StringDefinitions.double_to_string(PlayerManager.PremiumPrestigePrice.Amount, 2));
    }

    //--------------------------------------------------------------------------

    public override void show(params object[] args) {
        // The first argument, read as a bool, decides whether the prestige screen follows; with no
        // arguments it defaults to true.
        invoke_show(args.Length > 0
                        ? GameHelperTycoon.get_bool(args, 0)
                        : true
                  , args);
    }

    private void invoke_show(bool show_screen_prestige, params object[] args) {
        m_show_screen_prestige = show_screen_prestige;
        base.show(args);
    }

    //--------------------------------------------------------------------------

    private void on_confirm() {
        // Closes the popup and clears the pending request before rebuilding, then opens the
        // prestige screen if asked.
        dismiss();
        IsPending = false;

        BuildingManager.rebuild_buildings();

        if (m_show_screen_prestige) {
            ScreenManager.show<ScreenPrestige>(UIShowSource.PopupRebuildButtonPurchase);
        }
    }
}
