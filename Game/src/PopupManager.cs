using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviourSingleton<PopupManager>
{
    [SerializeField] private Transform m_popups_root;

    /// <summary>
    /// The UI that asked for the last incent redirect (video, offer wall); its on_incent_complete
    /// receives the result.
    /// </summary>
    public static UIBase IncentRequestor { get; private set; }

    private const string PLACEMENT_VIDEO = "default_video";
    private const string PLACEMENT_OFFER_WALL = "default_offer_wall";

    /// <summary>
    /// The pending popups in the order they are offered; each shows itself only if it is pending.
    /// </summary>
    private static readonly Func<bool>[] PENDING_POPUPS =
    {
        () => PopupVersionUpdate.show_if_pending(UIShowSource.PopupManager),
        () => PopupOfflineIncome.show_if_pending(UIShowSource.PopupManager),
        () => PopupRebuild.show_if_pending(UIShowSource.PopupManager),
        () => PopupTournamentState.show_if_pending(UIShowSource.PopupManager),
        () => PopupFestivalState.show_if_pending(UIShowSource.PopupManager),
        () => PopupFestivalCrates.show_if_pending(UIShowSource.PopupManager),
        () => PopupDailyGift.show_if_pending(),
        () => PopupReward.show_if_pending(UIShowSource.PopupManager),
        () => PopupRewardVault.show_if_pending(UIShowSource.PopupManager),
        () => PopupTapjoySuccess.show_if_pending(),
        () => PopupTapjoyPending.show_if_pending(),
        () => PopupProfitBoost.show_if_pending(UIShowSource.PopupManager),
        () => PopupAdvisorGachaSale.show_if_pending(UIShowSource.PopupManager),
        () => PopupNotificationsReminder.show_if_pending(UIShowSource.PopupManager),
    };

    private static Dictionary<Type, PopupBase> s_popups = new Dictionary<Type, PopupBase>();
    private static Coroutine s_coroutine_pending = null;
    private static List<PopupBase> s_popup_stack = new List<PopupBase>();

    #region Setup
    public static void setup()
    {
        add_listeners();
    }
    #endregion

    #region API
    public static void show<T>(params object[] args) where T : PopupBase
    {
        PopupBase popup = instantiate<T>();
        if (popup == null)
        {
            return;
        }

        popup.show(args);
    }

    /// <summary>
    /// Returns the popup T, instantiating it on first use; null if T has no prefab.
    /// </summary>
    public static T get<T>() where T : PopupBase
    {
        return instantiate<T>() as T;
    }

    /// <summary>
    /// The popup shown last among those still showing.
    /// </summary>
    public static PopupBase get_active()
    {
        for (int i = s_popup_stack.Count - 1; i >= 0; --i)
        {
            if (s_popup_stack[i] != null && s_popup_stack[i].IsShowing)
            {
                return s_popup_stack[i];
            }
        }

        return null;
    }

    public static bool is_active(Type type)
    {
        PopupBase popup = null;
        return s_popups.TryGetValue(type, out popup) && popup != null && popup.IsShowing;
    }

    public static bool is_active<T>() where T : PopupBase
    {
        return is_active(typeof(T));
    }

    /// <summary>
    /// With include_dismissing, a popup that is still fading out after its dismiss also counts.
    /// </summary>
    public static bool is_any_active(bool include_dismissing = false)
    {
        foreach (PopupBase popup in s_popups.Values)
        {
            if (popup == null)
            {
                continue;
            }

            if (popup.IsShowing || (include_dismissing && popup.gameObject.activeSelf))
            {
                return true;
            }
        }

        return false;
    }

    public static void navigate_backwards()
    {
        PopupBase popup = get_active();
        if (popup != null)
        {
            popup.navigate_backwards();
        }
    }

    public static void dismiss_all()
    {
        List<PopupBase> popups = new List<PopupBase>(s_popup_stack);
        for (int i = popups.Count - 1; i >= 0; --i)
        {
            if (popups[i] != null)
            {
                popups[i].dismiss();
            }
        }
    }

    /// <summary>
    /// Shows each popup whose show is pending, in turn, when the game is free.
    /// </summary>
    public static void queue_pending_popups()
    {
        start_coroutine(queue_pending_popups_coroutine(), ref s_coroutine_pending);
    }

    /// <summary>
    /// Shows the popup that hands the reward to the player: a resource reward in the reward popup,
    /// an advisor reward, once claimed, in the advisor's info.
    /// </summary>
    public static void handle_reward(RewardBase reward, bool show_animation = true, UIShowSource asset_source = UIShowSource.Untracked)
    {
        RewardPlayerResource reward_player_resource = reward as RewardPlayerResource;
        if (reward_player_resource != null)
        {
            show<PopupReward>(reward_player_resource, show_animation, asset_source);
            return;
        }

        RewardAdvisor reward_advisor = reward as RewardAdvisor;
        if (reward_advisor != null && (reward_advisor.IsClaimed || reward_advisor.claim()))
        {
            show<PopupAdvisorInfo>(reward_advisor.Advisor, asset_source);
        }
    }

    /// <summary>
    /// Sends the player to an incent (video or offer wall) for the requestor; the requestor's
    /// on_incent_complete receives the result.
    /// </summary>
    public static void incent_redirect(UIBase requestor, IncentType incent_type)
    {
        IncentRequestor = requestor;
        IncentivizeManager.LastIncentType = incent_type;

        switch (incent_type)
        {
            case IncentType.VideoProvider:
                if (IncentivizeManager.IsVideoAvailable)
                {
                    AdSystem.show_incentivized(PLACEMENT_VIDEO);
                }
                break;
            case IncentType.Tapjoy:
                TapjoyAdapter.show_offer_wall(PLACEMENT_OFFER_WALL);
                break;
            case IncentType.IronSource:
            case IncentType.OfferWall:
                AdSystem.show_offer_wall(PLACEMENT_OFFER_WALL);
                break;
        }
    }

    public override void editor_validate()
    {
    }
    #endregion

    #region Internal
    private static PopupBase instantiate<T>() where T : PopupBase
    {
        PopupBase popup = null;
        if (s_popups.TryGetValue(typeof(T), out popup) && popup != null)
        {
            return popup;
        }

        popup = UIPrefabReferences.instantiate<T>(true);
        if (popup == null)
        {
            return null;
        }

        GameHelper.add_child_to_parent(popup.transform, MonoBehaviourSingleton<PopupManager>.Data.m_popups_root, true);
        s_popups[typeof(T)] = popup;
        return popup;
    }

    /// <summary>
    /// Offers the pending popups in turn: each waits until no popup or tutorial shows and no screen
    /// is loading.
    /// </summary>
    private static IEnumerator queue_pending_popups_coroutine()
    {
        for (int i = 0; i < PENDING_POPUPS.Length; ++i)
        {
            while (is_any_active(true) || TutorialManager.is_any_active() || ScreenManager.IsInstantiating)
            {
                yield return UIManager.WAIT_FOR_UI_REFRESH;
            }

            PENDING_POPUPS[i]();
        }

        s_coroutine_pending = null;
    }

    private static void add_listeners()
    {
        AdSystem.OnRewardGrantedEvent += on_reward_granted_listener;
        AdSystem.OnIncentivizedDismissedEvent += on_incentivized_dismissed_listener;
        PopupBase.on_popup_show_event += on_popup_show_listener;
        PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
    }

    private static void on_popup_show_listener(PopupBase popup)
    {
        s_popup_stack.Remove(popup);
        s_popup_stack.Add(popup);
    }

    private static void on_popup_dismiss_listener(PopupBase popup)
    {
        s_popup_stack.Remove(popup);
    }

    private static void on_reward_granted_listener(ref RewardInfo info)
    {
        if (info.m_is_offerwall || IncentRequestor == null)
        {
            return;
        }

        IncentRequestor.on_incent_complete(info.m_reward_amount);
    }

    /// <summary>
    /// Back from a video, the popups it left pending show again.
    /// </summary>
    private static void on_incentivized_dismissed_listener(string placement_alias, string placement_id)
    {
        IncentRequestor = null;
        queue_pending_popups();
    }

    protected override void on_stop_all_coroutines()
    {
        s_coroutine_pending = null;
    }
    #endregion
}
