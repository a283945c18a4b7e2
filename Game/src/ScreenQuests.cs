/*
 * Shows the active quests with their progress, a paid refresh option and a reward crate. Awake
 * tops up the quest widget rows, and the first show gathers them in sorted child order.
 * populate_quests then pairs each widget with the QuestManager.ActiveQuests entry at the same
 * index, so the two counts must match. A timer counts down to quest expiry and drives a progress
 * bar, and collecting plays the crate animation before the reward is handed to PopupManager.
 */
using System.Collections;
using UnityEngine;

public class ScreenQuests : ScreenBase
{
    [SerializeField] private GameObject[] m_display_check_marks;
    [SerializeField] private GameObject[] m_display_refresh_available;
    [SerializeField] private GameObject[] m_display_refresh_unavailable;
    [SerializeField] private GameObject   m_display_reward_collected;
    [SerializeField] private GameObject   m_display_reward_uncollected;
    [SerializeField] private GameObject[] m_display_quests_complete;
    [SerializeField] private GameObject[] m_display_quests_incomplete;
    [SerializeField] private GameObject[] m_display_refresh_premium;
    [SerializeField] private GameObject[] m_display_refresh_tokens;
    
    [SerializeField] private Transform         m_widget_quest_parent;
    [SerializeField] private UIGrid            m_grid_footer_buttons;
    [SerializeField] private UILabel           m_label_refresh_price;
    [SerializeField] private UILabel           m_label_timer_unavailable;
    [SerializeField] private UILabel           m_label_token_amount;
    [SerializeField] private UISprite          m_progress_bar;
    [SerializeField] private WidgetRewardCrate m_widget_reward_crate;
    
    private WidgetQuest[] m_widgets_quest;

    //------------------------------
    // Public Member Methods
    //------------------------------
    public void on_collect_click()
    {
        // When no reward is available, the screen refreshes to bring its displays back in line.
        if(QuestManager.IsRewardAvailable)
        {
            StartCoroutine(collect_coroutine());
        }
        else
        {
            refresh();
        }
    }

    public void on_refresh_click()
    {
        PlayerResourceDelta price = QuestManager.get_refresh_price();
        // Affordability is checked here only; this method removes nothing itself before
        // refresh_quests.
        if(PlayerResourceManager.has_amount(price))
        {
            QuestManager.refresh_quests();
            populate_quests();
        }
        else
        {
            PopupManager.show<PopupNotEnoughCurrency>(price, UIShowSource.ScreenQuestsButtonRefresh);
        }
    }

    public void on_quest_complete(WidgetQuest widget)
    {
        // Counts completed widgets over the active quest count.
        int num_complete = 0;
        
        for (int i = 0; i < QuestManager.ActiveQuests.Length; i++)
        {
            if(m_widgets_quest[i].IsComplete)
            {
                num_complete++;
            }
        }

        // Lights the check mark for the newest count, so 2 complete quests turn on index 1. The
        // index check covers a count of zero.
        if(m_display_check_marks.is_index_valid(num_complete - 1))
        {
            NGUITools.SetActive(m_display_check_marks[num_complete - 1], true);
        }

        // A full refresh follows half a second later and resets every check mark.
        GameHelperTycoon.wait_to_call(this, refresh, 0.5f);
    }

    public override void refresh()
    {
        base.refresh();

        int num_complete = 0;
        // The null check covers a refresh before the first show has collected the widgets, and
        // widgets with no quest are skipped.
        for (int i = 0; m_widgets_quest != null && i < m_widgets_quest.Length; i++)
        {
            if (m_widgets_quest[i].Quest == null)
            {
                continue;
            }
            m_widgets_quest[i].refresh();
            num_complete += m_widgets_quest[i].IsComplete ? 1 : 0;
        }
        for (int i = 0; i < m_display_check_marks.Length; i++)
        {
            // Check marks are lit from the first one, so 2 complete quests turn on indices 0 and
            // 1.
            NGUITools.SetActive(m_display_check_marks[i], i < num_complete);
        }

        // The refresh is paid with a refresh token when one is held, otherwise with premium currency.
        PlayerResourceDelta price = QuestManager.get_refresh_price();
        bool is_token = price.PlayerResourceType == PlayerResourceType.TokenQuestRefresh;
        // Refreshing stays available while today's refresh count is below the limit.
        bool is_refresh_available = QuestManager.NumRefreshesDaily < QuestManager.REFRESH_LIMIT;
        NGUITools.SetActive(m_display_refresh_available, is_refresh_available);
        NGUITools.SetActive(m_display_refresh_unavailable, !is_refresh_available);
        NGUITools.SetActive(m_display_refresh_tokens, is_token);
        NGUITools.SetActive(m_display_refresh_premium, !is_token);
        UIHelper.set_value(m_label_refresh_price, price.Amount);
        UIHelper.set_value(m_label_token_amount, PlayerResourceManager.get_amount(PlayerResourceType.TokenQuestRefresh));

        NGUITools.SetActive(m_display_reward_collected, QuestManager.IsRewardCollected);
        NGUITools.SetActive(m_display_reward_uncollected, !QuestManager.IsRewardCollected);
        NGUITools.SetActive(m_display_quests_complete, QuestManager.IsRewardAvailable);
        NGUITools.SetActive(m_display_quests_incomplete, !QuestManager.IsRewardAvailable);
        // Repositioned after the toggles, since the set of active footer buttons may have changed.
        m_grid_footer_buttons.Reposition();
    }

    //------------------------------
    // Protected/Private Member Methods
    //------------------------------
    protected override void Awake()
    {
        base.Awake();

        // The prefab's rows: one quest widget per slot.
        for (int i = m_widget_quest_parent.childCount; i < QuestManager.ActiveQuests.Length; i++)
        {
            // The loop starts at the existing child count, so only the shortfall is created. With
            // 1 child and 3 quests it creates WidgetQuest1 and WidgetQuest2.
            ResourceManager.create<WidgetQuest>(UIPrefabReferences.get_resource_id<WidgetQuest>(), m_widget_quest_parent).name = "WidgetQuest" + i;
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        if(m_widgets_quest == null)
        {
            // Collected once and kept for later shows.
            m_widgets_quest = GameHelper.get_sorted_components_in_direct_children<WidgetQuest>(m_widget_quest_parent, false);
        }

        populate_quests();

        for (int i = 0; i < QuestManager.ActiveQuests.Length; i++)
        {
            // The progress bars are filled on show only; refresh does not refill them.
            m_widgets_quest[i].fill_progress_bar();
        }

        start_timer();
    }

    protected override void add_listeners()
    {
        base.add_listeners();
        
        QuestManager.on_quests_reward_collected_event += on_quest_reward_collected_listener;
        QuestManager.on_quests_selected_event         += on_quests_selected_listener;
    }

    protected override void fetch_seconds()
    {
        m_seconds = QuestManager.SecondsUntilQuestsExpire;
    }

    protected override void on_timer_changed()
    {
        base.on_timer_changed();
        UIHelper.set_value(m_label_timer_unavailable, m_label_timer.text);
        // 86400 is the number of seconds in a day. The bar fills from 0 to 1 as expiry nears, so
        // 21600 seconds left gives 0.75.
        m_progress_bar.fillAmount = (float) (1 - QuestManager.SecondsUntilQuestsExpire / 86400d);
    }

    private void populate_quests()
    {
        for (int i = 0; i < QuestManager.ActiveQuests.Length; i++)
        {
            m_widgets_quest[i].populate(QuestManager.ActiveQuests[i]);
        }

        refresh();
    }

    private IEnumerator collect_coroutine()
    {
        // Input is blocked only for the crate animation. The reward is fetched afterwards and
        // passed to PopupManager.
        disable_input();
        float open_anim_length = m_widget_reward_crate.play_open_animation();
        yield return new WaitForSeconds(open_anim_length);
        enable_input();

        RewardBase reward = QuestManager.get_reward();
        PopupManager.handle_reward(reward, false, UIShowSource.ScreenQuestsButtonCollect);
    }

    //------------------------------
    // Event reactors
    //------------------------------
    private void on_quest_reward_collected_listener(RewardPlayerResource reward)
    {
        // Events that arrive while hidden are ignored; on_show_start repopulates anyway.
        if (IsShowing)
        {
            refresh();
        }
    }

    private void on_quests_selected_listener()
    {
        if (IsShowing)
        {
            populate_quests();
        }
    }
}
