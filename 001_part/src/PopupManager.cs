using System;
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

    private static Dictionary<Type, PopupBase> s_popups = new Dictionary<Type, PopupBase>();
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
        throw new NotImplementedException();
    }

    /// <summary>
    /// Shows the popup that hands the reward to the player.
    /// </summary>
    public static void handle_reward(RewardBase reward, bool show_animation = true, UIShowSource asset_source = UIShowSource.Untracked)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Sends the player to an incent (video or offer wall) for the requestor; the requestor's
    /// on_incent_complete receives the result.
    /// </summary>
    public static void incent_redirect(UIBase requestor, IncentType incent_type)
    {
        IncentRequestor = requestor;
        throw new NotImplementedException();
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

    private static void add_listeners()
    {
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
    #endregion
}
