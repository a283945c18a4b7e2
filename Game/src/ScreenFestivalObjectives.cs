/*
 * Shows the active festival's objectives in a scrollable list, taking objective data, remaining
 * festival time and video availability from FestivalManager. On show it rebuilds the list, scrolls
 * to the first objective worth attention, updates labels and starts the countdown. Timer ticks and
 * festival state changes then run refresh again. Once the festival is no longer active, the
 * launcher and festival-currency buttons are disabled and watch-video clicks are ignored.
 */
using System;
using UnityEngine;



public class ScreenFestivalObjectives : ScreenScrollable
{
	[SerializeField]
	private WidgetPlayerResource m_widget_currency_festival;

	[SerializeField]
	private UIButton m_button_currency_festival;
	[SerializeField]
	private UIButton m_button_launcher;
	[SerializeField]
	private UIButton m_button_watch_videos;

	[SerializeField]
	private UILabel m_label_timer_info;
	[SerializeField]
	private UILabel m_label_title;
	[SerializeField]
	private UILabel m_label_watch_videos_button;



	public static event Action on_watch_click_event;



	public WidgetPlayerResource WidgetCurrencyFestival { get { return m_widget_currency_festival; } }



	public void on_currency_festival_click()
	{
		PopupManager.show<PopupFestivalCrates>(UIShowSource.ScreenFestivalObjectivesButtonCurrencyFestival);
	}

	public void on_festival_launcher_click()
	{
		dismiss();
		ScreenManager.show<ScreenFestivalLauncher>(UIShowSource.ScreenFestivalObjectivesButtonLauncher);
	}

	public override void on_watch_video_click()
	{
		// Clicks are dropped unless the festival is active, so neither the static event nor the
		// base video flow runs while it is concluding.
		if (FestivalManager.FeatureState != FeatureState.Active)
		{
			return;
		}

		if (on_watch_click_event != null)
		{
			on_watch_click_event();
		}

		base.on_watch_video_click();
	}

	public override bool on_incent_complete(int points = 0)
	{
		// A non-zero points value tells FestivalManager the video counted, and the same test gives
		// the returned bool.
		var reward = FestivalManager.incent_video_successful(points != 0);

		PopupManager.handle_reward(reward, asset_source: UIShowSource.ScreenFestivalObjectivesButtonWatch);

		refresh();

		return (points != 0);
	}

	public override void refresh()
	{
		base.refresh();

		var festival_active = (FestivalManager.FeatureState == FeatureState.Active);

		if (festival_active)
		{
			UIHelper.set_loc(m_label_title, "TITLE_FESTIVAL_PRIZES", StringDefinitions.DISPLAY_NAMES_FESTIVAL[FestivalManager.ActiveFestival]);
		}
		else
		{
			UIHelper.set_loc(m_label_title, "TITLE_FESTIVAL_CONCLUDING");
		}

		if (FestivalManager.IsIncentAvailable)
		{
			UIHelper.set_loc(m_label_watch_videos_button, "LABEL_WATCH_VIDEO");
			m_button_watch_videos.IsAvailable = true;
		}
		else
		{
			// With no video available, the button label counts down to midnight while the festival
			// runs, or shows zero once it has ended.
			UIHelper.set_timer(m_label_watch_videos_button, festival_active ? Main.SecondsUntilMidnight : 0d);
			m_button_watch_videos.IsAvailable = false;
		}

		UIHelper.set_loc(m_label_timer_info, festival_active ? "LABEL_FESTIVAL_TIMER_ACTIVE" : "LABEL_CLAIM_PRIZES");

		// Chained assignment: both buttons follow festival_active.
		m_button_launcher.IsAvailable = m_button_currency_festival.IsAvailable = festival_active;
	}



	protected override void on_show_start()
	{
		base.on_show_start();

		// Runs before snap_to_target, which reads m_scrollable_base.Data.
		refresh_scrollable_base();
		snap_to_target();
		refresh();
		start_timer();
	}

	protected override ISortable[] fetch_data()
	{
		if (!IsShowing)
		{
			// While hidden, an empty list is returned instead of querying FestivalManager.
			return (new ISortable[0]);
		}

		return (FestivalManager.get_objectives());
	}

	protected override void fetch_seconds()
	{
		m_seconds = FestivalManager.SecondsRemaining;
		// 172800 seconds is 48 hours, so the timer colour changes once less than two days remain.
		UIHelper.set_timer_color(m_label_timer, (m_seconds < 172800d));
	}

	protected override void on_timer_changed()
	{
		refresh();
	}



	protected override void add_listeners()
	{
		base.add_listeners();

		FestivalManager.on_festival_state_changed_event += on_festival_state_changed_listener;
	}



	private void on_festival_state_changed_listener()
	{
		fetch_seconds();
		refresh();
	}

	/// <summary>
	/// Picks the first objective whose own reward, or any of whose sub-objective rewards, is ready.
	/// Failing that, it picks the first objective with Progress below 1. For example, with A
	/// complete and nothing ready and B having a ready sub-objective, B is chosen. If nothing
	/// matches, null is passed to snap_to_data.
	/// </summary>
	private void snap_to_target()
	{
		FestivalObjective target = null;

		if (GameHelperTycoon.is_null_empty(m_scrollable_base.Data))
		{
			return;
		}

		for (int i = 0; ((target == null) && (i < m_scrollable_base.Data.Length)); i++)
		{
			var objective = (m_scrollable_base.Data[i] as FestivalObjective);

			if (objective.IsRewardReady)
			{
				target = objective;
			}

			for (int j = 0; ((target == null) && (j < objective.SubObjectives.Length)); j++)
			{
				var sub_objective = objective.SubObjectives[j];

				if (sub_objective.IsRewardReady)
				{
					target = objective;
				}
			}
		}

		for (int i = 0; ((target == null) && (i < m_scrollable_base.Data.Length)); i++)
		{
			var objective = (m_scrollable_base.Data[i] as FestivalObjective);

			if (objective.Progress < 1d)
			{
				target = objective;
			}
		}

		m_scrollable_base.snap_to_data(target);
	}
}
