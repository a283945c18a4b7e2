/*
 * Keeps the claimed flag in SaveSystem under SAVE_KEY_IS_CLAIMED, so the reward is handed out at
 * most once across sessions. show_if_unclaimed returns false without showing once the flag is set;
 * PopupNotificationsReminder calls it after turning notifications on.
 */
using System;
using UnityEngine;

/// <summary>
/// Thanks the player for turning notifications on and hands out the reward for it, once.
/// </summary>
public class PopupNotificationsEnabled : PopupBase
{
    private const string SAVE_KEY_IS_CLAIMED = "PopupNotificationsEnabled::IsClaimed";

    [SerializeField] private PlayerResourceType m_reward_type = PlayerResourceType.CurrencyPremium;
    [SerializeField] private double m_reward_amount;
    [SerializeField] private UILabel m_label_reward;

    public static bool IsClaimed
    {
        get { return SaveSystem.get_bool(SAVE_KEY_IS_CLAIMED); }
        private set { SaveSystem.set_bool(SAVE_KEY_IS_CLAIMED, value); }
    }

    public static bool show_if_unclaimed(UIShowSource source)
    {
        if (IsClaimed)
        {
            return false;
        }

        PopupManager.show<PopupNotificationsEnabled>(source);
        return true;
    }

    #region public methods
    public void on_collect_click()
    {
        // The popup closes even when the reward was already claimed.
        dismiss();
        if (IsClaimed)
        {
            return;
        }

        // The flag is saved before the reward is added.
        IsClaimed = true;
        PlayerResourceManager.add_amount(m_reward_type, m_reward_amount, PlayerResourceSource.Notifications);
    }
    #endregion

    protected override void on_show_start()
    {
        base.on_show_start();
        // Shows the serialized reward type and amount.
        UIHelper.set_value(m_label_reward, m_reward_type, m_reward_amount);
    }
}
