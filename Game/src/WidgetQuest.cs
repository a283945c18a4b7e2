/*
 * Shows one quest with its description, icon, progress label and a bar that animates from the
 * progress last seen to the current progress. populate records current progress as seen and sets
 * the bar to the old position. fill_progress_bar then animates across the gap and, once the goal
 * is met, marks the quest complete and notifies ScreenQuests. Completing early goes through
 * purchase when a quest token or the premium price is available, and otherwise opens the
 * not-enough-currency popup.
 */
using System;
using System.Collections;
using UnityEngine;

public class WidgetQuest : MonoBehaviour
{
	[SerializeField] private GameObject m_display_complete;
	[SerializeField] private GameObject m_display_incomplete;
	[SerializeField] private GameObject m_display_currency_premium;
	[SerializeField] private GameObject m_display_token;
	[SerializeField] private WidgetIcon2D m_icon;
	[SerializeField] private UIButton m_button_complete_now;
	[SerializeField] private UILabel m_label_description;
	[SerializeField] private UILabel m_label_complete_price;
	[SerializeField] private UILabel m_label_progress;
	[SerializeField] private UISprite m_progress_bar;
	/// <summary>
	/// Fill fraction added per second; at 0.1 an empty bar fills in 10 seconds.
	/// </summary>
	[SerializeField] private float m_progress_fill_speed = 0.1f;

	public bool IsComplete { get; private set; }
	public QuestBase Quest { get; private set; }

	public void on_complete_click()
	{
		if (PlayerResourceManager.has_amount(PlayerResourceType.TokenQuest, 1.0))
		{
			purchase();
		}
		else if (PlayerResourceManager.has_amount(Quest.CompleteNowPrice))
		{
			purchase();
		}
		else
		{
			PopupManager.show<PopupNotEnoughCurrency>(Quest.CompleteNowPrice, UIShowSource.ScreenQuestsButtonCompleteNow);
		}
	}

	public void fill_progress_bar()
	{
		if (IsComplete || !gameObject.activeInHierarchy) { return; }
		// Only one fill runs at a time; a new call restarts from the bar's current fill.
		StopAllCoroutines();
		StartCoroutine(fill_progress_bar_coroutine());
	}

	public void populate(QuestBase quest)
	{
		Quest = quest;

		if (Quest == null)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}

		// The bar starts from the higher of last-seen and initial progress, and current progress
		// is then stored as seen, so the next populate starts where this one's animation ends.
		double progress_last_seen = Math.Max(Quest.ProgressLastSeen, Quest.ProgressInitial);
		Quest.ProgressLastSeen = Quest.Progress;

		// IsComplete reflects progress already seen, so a quest finished since the last view stays
		// incomplete until the fill animation reaches the goal.
		IsComplete = progress_last_seen >= Quest.Goal;
		m_icon.change_sprite(Quest.Sprite);
		UIHelper.set_value(m_label_description, Quest.Description);
		m_progress_bar.fillAmount = get_fill_amount(progress_last_seen);
		UIHelper.set_value(m_label_complete_price, Quest.CompleteNowPrice.Amount, 2, true);

		// Complete-now is available only while the goal is unmet.
		m_button_complete_now.IsAvailable = Quest.Progress < Quest.Goal;
		NGUITools.SetActive(m_button_complete_now, true);
	}

	public void refresh()
	{
		NGUITools.SetActive(m_display_complete, IsComplete);
		NGUITools.SetActive(m_display_incomplete, !IsComplete);

		NGUITools.SetActive(m_display_token, PlayerResourceManager.has_amount(PlayerResourceType.TokenQuest, 1.0));
		// Reading activeSelf right after setting it keeps the token and premium price displays
		// mutually exclusive.
		NGUITools.SetActive(m_display_currency_premium, !m_display_token.activeSelf);

        UIHelper.set_progress(m_label_progress, Quest.Progress, Quest.Goal);
	}

	private float get_fill_amount(double progress)
	{
        // Fraction of the way from initial progress to the goal; initial 10, goal 60 and progress
        // 35 give 0.5.
        return (float)((progress - Quest.ProgressInitial) / (Quest.Goal - Quest.ProgressInitial));
	}

	private void purchase()
	{
		NGUITools.SetActive(m_button_complete_now, false);
		m_button_complete_now.IsAvailable = false;
		Quest.complete_now();
		// Marking progress as seen keeps a later populate from animating this completion again.
		Quest.ProgressLastSeen = Quest.Progress;

		refresh();
		fill_progress_bar();
	}

	private IEnumerator fill_progress_bar_coroutine()
	{
		float target_fill = get_fill_amount(Quest.Progress);

		// The fill can end slightly above the target, because it stops on the first frame at or
		// past it.
		while (m_progress_bar.fillAmount < target_fill)
		{
			yield return null;
			m_progress_bar.fillAmount += m_progress_fill_speed * Time.deltaTime;
		}

		IsComplete = Quest.Progress >= Quest.Goal;

		if (!IsComplete) { yield break; }

		refresh();

		SoundManager.play_sound(SoundType.UICheckBoxSlam, 0.0f);

		ScreenQuests screen = ScreenManager.get<ScreenQuests>();

		if (screen != null)
		{
			screen.on_quest_complete(this);
		}
	}

	/// <summary>
	/// Rechecks the token and price displays on every quest completion, whichever quest completed.
	/// </summary>
	private void on_quest_complete_listener(QuestBase quest)
	{
		NGUITools.SetActive(m_display_token, PlayerResourceManager.has_amount(PlayerResourceType.TokenQuest, 1.0));
		NGUITools.SetActive(m_display_currency_premium, !m_display_token.activeSelf);
	}

	private void Awake()
	{
		QuestBase.on_quest_complete_event += on_quest_complete_listener;
	}

	private void OnDestroy()
	{
		QuestBase.on_quest_complete_event -= on_quest_complete_listener;
	}
}
