/*
 * Runs a fortune wheel made of reward widgets in a radial layout, inner and outer rings that turn
 * in opposite directions, and buttons to spin, watch a video or buy tokens. A spin click asks
 * FortuneWheelManager for the won reward and claims it. It then starts spin_coroutine, which
 * blocks input, drives both rings past the target and back by an overshoot, sets the inner ring on
 * the reward's slot, and chains reward_coroutine for particles, tweens and flyoffs.
 * m_coroutine_spin also serves as the guard against overlapping spins. It is cleared when a spin
 * ends or the screen is dismissed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class ScreenFortuneWheel : ScreenBase
{
	/// <summary>
	/// Slot i sits at i * 30 degrees, so a full turn holds 360 / 30 = 12 slots.
	/// </summary>
	private const float DEGREES_PER_REWARD = 30f;



	[SerializeField]
	private WidgetPlayerResource m_widget_player_resource;
	[SerializeField]
	private WidgetPlayerResource m_widget_player_resource_festival;
	[SerializeField]
	private WidgetPlayerResource m_widget_player_resource_token;

	[SerializeField]
	private WidgetProductIAP m_widget_product_iap;

	[SerializeField]
	private UIButton m_button_spin;
	[SerializeField]
	private UIButton m_button_token;
	[SerializeField]
	private UIButton m_button_video;

	[SerializeField]
	private GameObject m_display_product;
	[SerializeField]
	private GameObject m_display_radial_layout;
	[SerializeField]
	private GameObject m_display_video;
	[SerializeField]
	private GameObject m_display_won;
	[SerializeField]
	private GameObject m_display_won_jackpot;

	[SerializeField]
	private UILabel m_label_product;

	[SerializeField]
	private Transform m_flyoff_origin;
	[SerializeField]
	private Transform m_transform_inner;
	[SerializeField]
	private Transform m_transform_outer;

	[SerializeField]
	private UITweener[] m_tweens_jackpot_intro;
	[SerializeField]
	private UITweener[] m_tweens_player_resource;

	/// <summary>
	/// Starting speed of the inner ring, in degrees per second.
	/// </summary>
	[SerializeField, Range(100f, 900f)]
	private float m_default_speed;
	/// <summary>
	/// Smallest per-frame step of the inner ring in degrees, which is also the threshold at which
	/// it counts as stopped.
	/// </summary>
	[SerializeField, Range(0.01f, 2f)]
	private float m_min_delta_inner;

	/// <summary>
	/// Filled on show; a reward's index in this list becomes RewardIndex and so its slot on the
	/// wheel.
	/// </summary>
	private List<RewardPlayerResource> m_rewards;
	private RewardPlayerResource m_reward_won;

	private ParticleSystem[] m_particles_won;
	private ParticleSystem[] m_particles_won_jackpot;

	private UITweener[] m_tweens_won;
	private UITweener[] m_tweens_won_jackpot;

	private WidgetReward[] m_widgets_reward;
	/// <summary>
	/// Non-null while a spin and its reward sequence are running.
	/// </summary>
	private Coroutine m_coroutine_spin;

	[SerializeField, Range(1, 5)]
	private int m_min_overshoot = 1;
	[SerializeField, Range(1, 5)]
	private int m_max_overshoot = 1;
	[SerializeField, Range(1, 5)]
	private int m_min_rotations = 1;
	[SerializeField, Range(1, 5)]
	private int m_max_rotations = 1;
	[SerializeField, Range(-1, 1)]
	private int m_direction = 1;



	public static event Action on_spin_start_event;
	public static event Action on_spin_complete_event;
	public static event Action on_spin_click_event;
	public static event Action on_watch_click_event;



	public int  RewardIndex																		{ get; private set; }

	public Transform ButtonSpinTransform														{ get { return m_button_spin.transform; } }
	public Transform DisplayVideoTransform														{ get { return m_display_video.transform; } }
	public WidgetPlayerResource WidgetPlayerResource											{ get { return m_widget_player_resource; } }
	public WidgetPlayerResource WidgetPlayerResourceFestival									{ get { return m_widget_player_resource_festival; } }
	public WidgetPlayerResource WidgetPlayerResourceToken										{ get { return m_widget_player_resource_token; } }



	public void on_spin_click()
	{
		if (m_coroutine_spin != null)
		{
			return;
		}

		m_reward_won = FortuneWheelManager.fetch_reward_won();

		if (m_reward_won == null)
		{
			return;
		}

		RewardIndex = m_rewards.IndexOf(m_reward_won);

		m_widget_player_resource.change_player_resource_type(m_reward_won.PlayerResourceType);
		m_widget_player_resource.pause(-1f);
		UIHelper.reset(m_tweens_player_resource);
		m_reward_won.build(RewardSouce.FortuneWheel);

		// The spin starts only once claim() succeeds.
		if (!m_reward_won.claim())
		{
			return;
		}

		m_coroutine_spin = StartCoroutine(spin_coroutine());

		if (on_spin_click_event != null)
		{
			on_spin_click_event();
		}
	}

	public override void on_watch_video_click()
	{
		if (!FortuneWheelManager.IsIncentAvailable)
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
		var reward = FortuneWheelManager.incent_video_successful(points != 0);

		PopupManager.handle_reward(reward, asset_source: UIShowSource.ScreenFortuneWheelButtonWatch);

		refresh();

		return (points != 0);
	}

	public override void refresh()
	{
		base.refresh();

		// Exactly one of the three buttons ends up active: spin if at least one token is held,
		// otherwise video if an incent is available, otherwise the token button.
		NGUITools.SetActive(m_button_spin, PlayerResourceManager.has_amount(PlayerResourceType.TokenFortuneWheel, 1d));
		NGUITools.SetActive(m_button_video, !m_button_spin.gameObject.activeSelf && FortuneWheelManager.IsIncentAvailable);
		NGUITools.SetActive(m_button_token, !m_button_spin.gameObject.activeSelf && !m_button_video.gameObject.activeSelf);

		// Exactly one of the video and product displays is shown.
		NGUITools.SetActive(m_display_video, FortuneWheelManager.IsIncentAvailable);
		NGUITools.SetActive(m_display_product, !m_display_video.activeSelf);
	}



	protected override void on_show_start()
	{
		base.on_show_start();

		UIHelper.reset(m_tweens_player_resource);

		m_rewards = FortuneWheelManager.fetch_rewards();

		// Widgets are gathered once and cached for later shows.
		if (GameHelperTycoon.is_null_empty(m_widgets_reward))
		{
			m_widgets_reward = GameHelperTycoon.get_sorted_components_in_direct_children<WidgetReward>(m_display_radial_layout, false);
		}

		for (int i = 0; i < m_widgets_reward.Length; i++)
		{
			var reward = m_rewards.value_or_default(i);
			m_widgets_reward[i].populate(reward);
		}

		ProductManager.refresh();
		m_widget_product_iap.populate(ProductManager.ProductFortuneWheel);
		// The product label shows how many fortune wheel tokens the product grants, with the
		// plural resource name.
		UIHelper.set_loc(m_label_product, "PHRASE_GET_SOMETHING", ProductManager.ProductFortuneWheel.get_amount(PlayerResourceType.TokenFortuneWheel), StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[PlayerResourceType.TokenFortuneWheel]);

		reset_won_ux();
		refresh();
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		// Clearing the handle lets on_spin_click start a spin again on the next show.
		m_coroutine_spin = null;
		m_rewards = null;
		m_reward_won = null;
	}

	private void reset_won_ux()
	{
		UIHelper.stop(m_particles_won);
		UIHelper.stop(m_particles_won_jackpot);
		UIHelper.reset(m_tweens_jackpot_intro);
		UIHelper.reset(m_tweens_won);
		UIHelper.reset(m_tweens_won_jackpot);
		NGUITools.SetActive(m_display_won, false);
		NGUITools.SetActive(m_display_won_jackpot, false);
		NGUITools.SetActive(m_particles_won, false);
		NGUITools.SetActive(m_particles_won_jackpot, false);
	}

	/// <summary>
	/// Shows the win in steps. For a jackpot it plays the intro tweens and waits for them first. It
	/// then plays particles and win tweens, waits for the player-resource tween, launches flyoffs,
	/// and waits for the longest flyoff delay. A jackpot then plays the intro tweens once more.
	/// Last, it clears the won reward and restores the idle state.
	/// </summary>
	private IEnumerator reward_coroutine()
	{
		var is_jackpot = FortuneWheelManager.is_jackpot(m_reward_won);

		var particles = (is_jackpot ? m_particles_won_jackpot : m_particles_won);
		var tweens = (is_jackpot ? m_tweens_won_jackpot : m_tweens_won);
		var display = (is_jackpot ? m_display_won_jackpot : m_display_won);

		UITweener final_tween = null;

		NGUITools.SetActive(display, true);

		if (is_jackpot)
		{
			final_tween = UIHelper.play(m_tweens_jackpot_intro);
			yield return new WaitForSeconds(UIHelper.get_duration(final_tween));
		}

		NGUITools.SetActive(particles, true);
		UIHelper.play(particles);
		UIHelper.play(tweens);
		final_tween = UIHelper.play(m_tweens_player_resource);
		yield return new WaitForSeconds(UIHelper.get_duration(final_tween));

		var delay = FlyoffManager.show_popup_resource_flyoffs(this, m_reward_won.PlayerResourceDelta, origin: m_flyoff_origin);

		if (m_reward_won.CurrencyFestival != null)
		{
			// Festival currency flies from the spin button with a 0.1 offset, and the wait takes
			// the longer of the two flyoff delays.
			delay = Mathf.Max(delay, FlyoffManager.show_popup_resource_flyoffs(this, m_reward_won.CurrencyFestival, 0.1f, origin: m_button_spin.transform));
		}

		yield return new WaitForSeconds(delay);

		if (is_jackpot)
		{
			final_tween = UIHelper.play(m_tweens_jackpot_intro, false, false);
			yield return new WaitForSeconds(UIHelper.get_duration(final_tween));
		}

		m_reward_won = null;
		reset_won_ux();
		refresh();
	}

	private IEnumerator spin_coroutine()
	{
		disable_input(this);

		if (on_spin_start_event != null)
		{
			on_spin_start_event();
		}

		SoundManager.play_sound(SoundType.EventFortuneWheelSpin, 0f);
		reset_won_ux();
		// Both rings start from identity, so every angle below counts from zero.
		m_transform_inner.rotation = MathHelper.QUATERNION_IDENTITY;
		m_transform_outer.rotation = MathHelper.QUATERNION_IDENTITY;

		var overshoot_reached = false;
		var direction = (float)m_direction;
		// Integer Random.Range excludes the maximum and returns min when min equals max. With min
		// 1 and max 3 it yields only 1 or 2, and with the defaults it always yields 1.
		var overshoot = UnityEngine.Random.Range(m_min_overshoot, m_max_overshoot);
		var rotations = UnityEngine.Random.Range(m_min_rotations, m_max_rotations);
		// Example: rotations 2 and overshoot 1 give outer = 720 + 30 = 750. With direction 1 and
		// RewardIndex 3, inner = 750 + 90 = 840. With direction -1 and 12 widgets, inner = 750 +
		// (12 - 3) * 30 = 1020.
		var degrees_outer = ((rotations * 360f) + (overshoot * DEGREES_PER_REWARD));
		var degrees_inner = (degrees_outer + (((m_direction > 0) ? RewardIndex : (m_widgets_reward.Length - RewardIndex)) * DEGREES_PER_REWARD));
		var remaining_inner = degrees_inner;
		var remaining_outer = degrees_outer;

		var speed_inner = m_default_speed;
		// Outer speed and minimum step are scaled by outer/inner so both rings finish the first
		// phase together. With speed 600 and 750/840, the outer ring starts near 535.7.
		var speed_outer = ((m_default_speed * degrees_outer) / degrees_inner);
		var min_delta_outer = ((m_min_delta_inner * degrees_outer) / degrees_inner);

		var current_speed_inner = speed_inner;
		var current_speed_outer = speed_outer;

		do
		{
			if (remaining_inner > m_min_delta_inner)
			{
				// The step is speed times frame time, clamped between the minimum step and 180
				// degrees, and doubled until the overshoot phase. Speed then falls linearly toward
				// the minimum as the remaining angle shrinks, which eases the ring to a stop.
				var delta = (Mathf.Clamp((current_speed_inner * Time.deltaTime), m_min_delta_inner, 180f) * (overshoot_reached ? 1f : 2f));
				m_transform_inner.Rotate(0f, 0f, (delta * direction));
				remaining_inner -= delta;
				current_speed_inner = Mathf.Lerp(m_min_delta_inner, speed_inner, (remaining_inner / degrees_inner));
			}

			if (remaining_outer > min_delta_outer)
			{
				var delta = (Mathf.Clamp((current_speed_outer * Time.deltaTime), min_delta_outer, 180f) * (overshoot_reached ? 1f : 2f));
				m_transform_outer.Rotate(0f, 0f, (delta * -direction));
				remaining_outer -= delta;
				current_speed_outer = Mathf.Lerp(min_delta_outer, speed_outer, (remaining_outer / degrees_outer));
			}

			// When both rings have used up their first-phase angle, each turns back by overshoot *
			// 30 degrees at single speed in the reversed direction.
			if (!overshoot_reached && remaining_inner <= m_min_delta_inner && remaining_outer <= min_delta_outer)
			{
				overshoot_reached = true;
				remaining_inner = (overshoot * DEGREES_PER_REWARD);
				remaining_outer = (overshoot * DEGREES_PER_REWARD);
				direction *= -1f;
			}

			yield return null;
		}
		while (remaining_inner > m_min_delta_inner || remaining_outer > min_delta_outer);

		// The final pose is set exactly rather than trusting the summed frame steps: outer at
		// identity, inner at RewardIndex * 30 degrees.
		m_transform_outer.rotation = MathHelper.QUATERNION_IDENTITY;
		m_transform_inner.rotation = MathHelper.QUATERNION_IDENTITY;
		m_transform_inner.Rotate(0f, 0f, (RewardIndex * DEGREES_PER_REWARD));

		// Waiting here keeps the handle set and input blocked until the reward sequence ends, so a
		// new spin cannot overlap it.
		yield return StartCoroutine(reward_coroutine());

		m_coroutine_spin = null;

		if (on_spin_complete_event != null)
		{
			on_spin_complete_event();
		}

		enable_input(this);
	}

	protected override void on_popup_dismiss_listener(PopupBase popup)
	{
		base.on_popup_dismiss_listener(popup);

		// Popups can close after this screen is dismissed, so refresh runs only while it is
		// showing.
		if (IsShowing)
		{
			refresh();
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// The prefab's radial layout: one reward widget per slot.
		for (int i = m_display_radial_layout.transform.childCount; i < FortuneWheelManager.NUM_REWARDS; i++)
		{
			// Creates widgets only for slots beyond the prefab's existing children, named with two
			// digits. With 8 children and NUM_REWARDS 12, it adds WidgetReward08 to
			// WidgetReward11.
			ResourceManager.create<WidgetReward>(UIPrefabReferences.get_resource_id<WidgetReward>(), m_display_radial_layout.transform).name = "WidgetReward" + i.ToString("00");
		}

		// Passing true also collects components on inactive children, because the won displays
		// start hidden.
		m_particles_won = m_display_won.GetComponentsInChildren<ParticleSystem>(true);
		m_particles_won_jackpot = m_display_won_jackpot.GetComponentsInChildren<ParticleSystem>(true);

		m_tweens_won = m_display_won.GetComponentsInChildren<UITweener>(true);
		m_tweens_won_jackpot = m_display_won_jackpot.GetComponentsInChildren<UITweener>(true);
	}
}
