/*
 * Shows the player's current amount of one resource type in a label, with an icon, a maxed
 * indicator, and an impact tween and particles when the amount changes. Resource events feed
 * update_display, which either writes the value at once or starts change_display_coroutine to
 * count the shown value toward the stored amount frame by frame. set_widgets formats whichever
 * value is current. Pause requests freeze that counting, and pull_to_foreground and restore_parent
 * move the widget under a foreground panel and back, saving and restoring collider states between
 * the two. Awake must capture the original parent and position before any pull, and listeners are
 * rebound whenever the resource type changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WidgetPlayerResource : MonoBehaviour
{
	/// <summary>
	/// Floor on the size of the gap used as the step in change_display_coroutine, so small
	/// remaining gaps still move the shown value; a gap of 0.05 is raised to 0.2 before scaling.
	/// </summary>
	private const double REQUIRED_DELTA = 0.2;

	/// <summary>
	/// Sprite name applied to m_icon when the type changes; several types share one sprite, and
	/// Invalid maps to an empty name.
	/// </summary>
	private readonly Dictionary<PlayerResourceType, string> SPRITE_NAMES = new Dictionary<PlayerResourceType, string>()
	{
		{ PlayerResourceType.Invalid, string.Empty },

		{ PlayerResourceType.CrateKey,               "IconKey"                    },
		{ PlayerResourceType.CurrencyGoldEmpire,     "IconGoldTicket"             },
		{ PlayerResourceType.CurrencyPremium,        "IconCurrencyPremium00"      },
		{ PlayerResourceType.CurrencyPrestigeA,      "SpriteBizbot"               },
		{ PlayerResourceType.CurrencyPrestigeB,      "SpriteAstrobot"             },
		{ PlayerResourceType.CurrencyPrestigeC,      "SpriteMonkeyBot"            },
		{ PlayerResourceType.CurrencySoftA,          "IconSoftCurrency"           },
		{ PlayerResourceType.CurrencySoftB,          "IconSoftCurrency01"         },
		{ PlayerResourceType.CurrencySoftC,          "IconSoftCurrency02"         },
		{ PlayerResourceType.IncomeMultiplierA,      "IconProfitMultiplier"       },
		{ PlayerResourceType.IncomeMultiplierB,      "IconProfitMultiplier"       },
		{ PlayerResourceType.IncomeMultiplierC,      "IconProfitMultiplier"       },
		{ PlayerResourceType.TokenGachaBronze,       "IconFreeBronzeAdvisorToken" },
		{ PlayerResourceType.TokenGachaSilver,       "IconFreeSilverAdvisorToken" },
		{ PlayerResourceType.TokenGachaGold,         "IconFreeGoldAdvisorToken"   },
		{ PlayerResourceType.TokenFortuneWheel,      "IcinFortuneToken"           },
		{ PlayerResourceType.TokenPrestige,          "IconFreeBizbotToken"        },
		{ PlayerResourceType.TokenProductCurrencySoft, "IconFreeDayOfCashToken"   },
		{ PlayerResourceType.TokenProfitBoost,       "IconFreeProfitBoostToken"   },
		{ PlayerResourceType.TokenQuest,             "IconQuestToken"             },
		{ PlayerResourceType.TokenQuestRefresh,      "IconFreeQuestRefreshToken"  },
	};

	[SerializeField] private PlayerResourceType m_resource_type;
	[SerializeField] private WidgetIcon2D m_icon;
	[SerializeField] private GameObject m_display_max;
	[SerializeField] private UIPanel m_panel_foreground;
	[SerializeField] private Transform m_flyoff_destination;
	[SerializeField] private Transform m_flyoff_text_origin;
	[SerializeField] private UITweener m_impact_tween;
	[SerializeField] private ParticleSystem[] m_impact_particles;
	[SerializeField] private UILabel m_label;
	/// <summary>
	/// Rate factor for counting: each frame the shown value moves by the step times m_frame_delta
	/// times Time.deltaTime.
	/// </summary>
	[SerializeField] private double m_frame_delta;
	/// <summary>
	/// Seconds the impact particles stay up after a counting run starts; counted down in
	/// set_widgets while counting and in the coroutine's tail afterwards.
	/// </summary>
	[SerializeField] private float m_min_particle_time;
	/// <summary>
	/// Seconds the impact tween may run after a counting run starts, counted down alongside the
	/// particle time.
	/// </summary>
	[SerializeField] private float m_min_impact_time;
	[SerializeField] private bool m_show_resource_name;
	/// <summary>
	/// Trimming option used only for amounts above 999999999.9; smaller amounts are always trimmed.
	/// </summary>
	[SerializeField] private bool m_trim_zeros = true;
	/// <summary>
	/// Decimal places for the label; set_precision overwrites it only for soft currencies.
	/// </summary>
	[SerializeField] private int m_precision;

	private UIWidget[] m_widgets;
	private BoxCollider2D[] m_colliders;
	/// <summary>
	/// Enabled state of each collider, index-matched to m_colliders, captured at the last
	/// pull_to_foreground and reapplied by restore_parent.
	/// </summary>
	private bool[] m_colliders_status;

	/// <summary>
	/// Local position under the original parent, captured by set_transform and put back by
	/// restore_parent.
	/// </summary>
	private Vector2 m_position_default = Vector2.zero;

	private Transform m_parent;
	private Transform m_transform;

	private double m_display_value;
	private float m_remaining_particle_time;
	private float m_remaining_impact_time;



	/// <summary>
	/// Count of outstanding pause requests; clamped at zero so extra unpause calls cannot push it
	/// negative and cancel out a later pause.
	/// </summary>
	private int m_pause_requests;

	/// <summary>
	/// True while change_display_coroutine is counting; it makes set_widgets show m_display_value
	/// instead of the stored amount and stops a second run from starting.
	/// </summary>
	private bool m_display_updating;



	public bool IsPaused
	{
		get { return m_pause_requests > 0; }
	}

	public PlayerResourceType PlayerResourceType
	{
		get { return m_resource_type; }
	}

	public Transform FlyoffDestination
	{
		get { return m_flyoff_destination; }
	}

	public Transform FlyoffTextOrigin
	{
		get { return m_flyoff_text_origin; }
	}

	public bool IsDisplayUpdating
	{
		get { return m_display_updating; }
	}

	public bool IsPulledToForeground
	{
		get { return m_transform.parent == m_panel_foreground.transform; }
	}

	public bool IsNameShowing
	{
		get { return m_show_resource_name; }
		set
		{
			if (value == m_show_resource_name) { return; }
			m_show_resource_name = value;
			// Redraws so the name suffix appears or disappears at once.
			set_widgets();
		}
	}



	/// <summary>
	/// Adds one pause request; while any remain, the counting loop skips frames. A positive
	/// pull_delay also hands pull_to_foreground to GameHelperTycoon.wait_to_call with that delay,
	/// while the default of -1 skips it.
	/// </summary>
	public void pause(float pull_delay = -1.0f)
	{
		m_pause_requests = Mathf.Max(0, m_pause_requests + 1);

		if (pull_delay > 0.0f)
		{
			GameHelperTycoon.wait_to_call(this, () =>{ pull_to_foreground(); }, pull_delay);
		}
	}

	public void unpause()
	{
		m_pause_requests = Mathf.Max(0, m_pause_requests - 1);
	}

	/// <summary>
	/// Reparents the widget under the foreground panel and moves it to that panel's layer, tells
	/// child widgets of the new parent, and records each collider's enabled state before optionally
	/// disabling it, so restore_parent can put it back.
	/// </summary>
	public void pull_to_foreground(bool disable_collision = false)
	{
		// Captures the original placement lazily in case Awake has not run yet, so restore_parent
		// still has a target.
		if (m_transform == null)
		{
			set_transform();
		}

		// Returning when already pulled keeps a second call from overwriting the saved collider
		// states with disabled values.
		if (m_panel_foreground == null || IsPulledToForeground) { return; }

		m_transform.parent = m_panel_foreground.transform;
		NGUITools.SetLayer(gameObject, m_panel_foreground.gameObject.layer);

		if (m_widgets == null)
		{
			m_widgets = GetComponentsInChildren<UIWidget>(true);
		}

		for (int i = 0, imax = m_widgets.Length; i < imax; ++i)
		{
			m_widgets[i].ParentHasChanged();
		}

		if (m_colliders == null)
		{
			m_colliders = GetComponentsInChildren<BoxCollider2D>(true);
			m_colliders_status = new bool[m_colliders.Length];
		}

		for (int i = 0, imax = m_colliders.Length; i < imax; ++i)
		{
			m_colliders_status[i] = m_colliders[i].enabled;

			if (disable_collision)
			{
				m_colliders[i].enabled = false;
			}
		}
	}

	/// <summary>
	/// Undoes pull_to_foreground by moving the widget back to the parent from set_transform, at the
	/// captured local position and on the parent's layer; collider states are reapplied only if a
	/// pull recorded them.
	/// </summary>
	public void restore_parent()
	{
		if (m_transform == null)
		{
			set_transform();
		}

		if (m_transform.parent == m_parent) { return; }

		m_transform.parent           = m_parent;
		m_transform.localPosition    = m_position_default;

		NGUITools.SetLayer(gameObject, m_parent.gameObject.layer);

		if (m_widgets == null)
		{
			m_widgets = GetComponentsInChildren<UIWidget>(true);
		}

		for (int i = 0, imax = m_widgets.Length; i < imax; ++i)
		{
			m_widgets[i].ParentHasChanged();
		}

		if (m_colliders == null || m_colliders_status == null) { return; }

		for (int i = 0, imax = m_colliders.Length; i < imax; ++i)
		{
			m_colliders[i].enabled = m_colliders_status[i];
		}
	}

	/// <summary>
	/// Switches to another resource type: stops any counting run, clears every pause request, hides
	/// the impact effects, swaps the sprite, rebinds listeners to the new type's event, returns to
	/// the original parent and shows the new amount at once. Passing the current type returns early
	/// and resets nothing.
	/// </summary>
	public void change_player_resource_type(PlayerResourceType player_resource_type)
	{
		if (player_resource_type == m_resource_type) { return; }
		// Stopping coroutines before clearing m_display_updating ensures no counting run keeps
		// moving toward the old type's amount.
		StopAllCoroutines();
		NGUITools.SetActive(m_impact_particles, false);
		m_display_updating = false;
		m_pause_requests = 0;
		if (m_impact_tween != null)
		{
			m_impact_tween.ResetToBeginning();
			m_impact_tween.enabled = false;
		}
		m_resource_type = player_resource_type;
		// A type missing from SPRITE_NAMES (festival currencies, VIP, VIPTime) keeps its sprite.
		string sprite_name;
		if (m_icon != null && SPRITE_NAMES.TryGetValue(player_resource_type, out sprite_name)) { m_icon.change_sprite(sprite_name); }
		add_listeners();
		restore_parent();
		refresh();
	}

	public void refresh()
	{
		// Invalid has no stored amount and shows 0; the value is written immediately without
		// counting.
		double amount = m_resource_type != PlayerResourceType.Invalid ? PlayerResourceManager.get_amount(m_resource_type) : 0.0;
		update_display(amount, true);
	}

	/// <summary>
	/// While counting, shows the animated value, keeps the impact tween enabled only while
	/// FlyoffManager reports active flyoffs for this type, and starts the particles; otherwise
	/// shows the stored amount and toggles the max indicator.
	/// </summary>
	protected virtual void set_widgets()
	{
		double amount = 0.0;

		if (m_display_updating)
		{
			amount = m_display_value;
			if (m_impact_tween != null) { m_impact_tween.enabled = FlyoffManager.is_any_active(m_resource_type); }
			// m_remaining_particle_time equals its starting value only before the first decrement
			// below, so particles start only on the first frame of a run, and only when the stored
			// amount exceeds the shown one and they are not already active.
			if (m_impact_particles.Length > 0 && m_remaining_particle_time == m_min_particle_time && PlayerResourceManager.get_amount(m_resource_type) > m_display_value && !m_impact_particles[0].gameObject.activeSelf)
			{
				NGUITools.SetActive(m_impact_particles, true);
			}
			m_remaining_particle_time -= Time.deltaTime;
			m_remaining_impact_time   -= Time.deltaTime;
		}
		else
		{
			amount = m_resource_type != PlayerResourceType.Invalid ? PlayerResourceManager.get_amount(m_resource_type) : 0.0;
			if (m_display_max != null) { NGUITools.SetActive(m_display_max, PlayerResourceManager.is_amount_maxed(m_resource_type)); }
		}

		if (m_label == null) { return; }

		string amount_string = null;

		// Amounts above 999999999.9 keep their fraction and the m_trim_zeros choice; smaller ones
		// are floored and always trimmed, so 1234.7 is formatted from 1234.
		if (amount > 999999999.9)
		{
			amount_string = StringDefinitions.double_to_string(amount, m_precision, m_trim_zeros);
		}
		else
		{
			amount_string = StringDefinitions.double_to_string(Math.Floor(amount), m_precision, true);
		}

		// Soft currencies get a symbol prefix, income multipliers an x suffix, and other types
		// optionally their pluralized name.
		if (m_resource_type == PlayerResourceType.CurrencySoftA)
		{
			UIHelper.set_value(m_label, string.Format("${0}", amount_string));
		}
		else if (m_resource_type == PlayerResourceType.CurrencySoftB)
		{
			UIHelper.set_value(m_label, string.Format("§{0}", amount_string));
		}
		else if (m_resource_type == PlayerResourceType.CurrencySoftC)
		{
			UIHelper.set_value(m_label, string.Format("฿{0}", amount_string));
		}
		else if (PlayerResourceManager.is_income_multiplier(m_resource_type))
		{
			UIHelper.set_value(m_label, string.Format("{0}x", amount_string));
		}
		else
		{
			if (m_show_resource_name)
			{
				UIHelper.set_value(m_label, string.Format("{0} {1}", amount_string, StringDefinitions.build_plurality(m_resource_type, amount)));
			}
			else
			{
				UIHelper.set_value(m_label, amount_string);
			}
		}
	}

	/// <summary>
	/// Removing first keeps repeated calls from subscribing the handler twice. The category checks
	/// run in order and the first match picks the event; a type matching none of them and not in
	/// the switch gets only the patch and load listeners.
	/// </summary>
	private void add_listeners()
	{
		remove_listeners();
		if (PlayerResourceManager.is_currency_festival(m_resource_type))
		{
			PlayerResource.on_currency_festival_changed_event += on_player_resource_changed_listener;
		}
		else if (PlayerResourceManager.is_currency_prestige(m_resource_type))
		{
			PlayerResource.on_currency_prestige_changed_event += on_player_resource_changed_listener;
		}
		else if (PlayerResourceManager.is_currency_soft(m_resource_type))
		{
			PlayerResource.on_currency_soft_changed_event += on_player_resource_changed_listener;
		}
		else if (PlayerResourceManager.is_income_multiplier(m_resource_type))
		{
			PlayerResource.on_income_multiplier_changed_event += on_player_resource_changed_listener;
		}
		else if (PlayerResourceManager.is_token(m_resource_type))
		{
			PlayerResource.on_token_changed_event += on_player_resource_changed_listener;
		}
		else
		{
			switch (m_resource_type)
			{
				case PlayerResourceType.CurrencyGoldEmpire: PlayerResource.on_currency_gold_empire_changed_event += on_player_resource_changed_listener; break;
				case PlayerResourceType.CurrencyPremium:    PlayerResource.on_currency_premium_changed_event     += on_player_resource_changed_listener; break;
				case PlayerResourceType.CrateKey:           PlayerResource.on_crate_key_changed_event            += on_player_resource_changed_listener; break;
			}
		}

		PlayerResourceManager.on_player_resource_patch_event += on_player_resource_patch_listener;
		SaveSystem.on_load_game_state_finished_event += on_load_game_state_finished_listener;
	}

	private void remove_listeners()
	{
		PlayerResource.on_currency_festival_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_prestige_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_soft_changed_event     -= on_player_resource_changed_listener;
		PlayerResource.on_income_multiplier_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_token_changed_event             -= on_player_resource_changed_listener;

		PlayerResource.on_currency_gold_empire_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_premium_changed_event     -= on_player_resource_changed_listener;
		PlayerResource.on_crate_key_changed_event            -= on_player_resource_changed_listener;

		PlayerResourceManager.on_player_resource_patch_event -= on_player_resource_patch_listener;
		SaveSystem.on_load_game_state_finished_event -= on_load_game_state_finished_listener;
	}

	/// <summary>
	/// Only soft currencies take their precision from the number format (5 for scientific, 2
	/// otherwise); other types keep the serialized m_precision.
	/// </summary>
	private void set_precision()
	{
		if (PlayerResourceManager.is_currency_soft(m_resource_type))
		{
			m_precision = UIManager.NumberFormat == NumberFormat.Scientific ? 5 : 2;
		}
	}

	/// <summary>
	/// Must run before any pull_to_foreground so that m_parent and m_position_default describe the
	/// original placement.
	/// </summary>
	private void set_transform()
	{
		m_transform       = transform;
		m_parent          = m_transform.parent;
		m_position_default = m_transform.localPosition;
	}

	/// <summary>
	/// With immediate set, the value is written and redrawn at once. Otherwise a counting run
	/// starts only if the object is active, because a coroutine cannot start on an inactive object;
	/// on that path the passed amount is ignored and the coroutine reads the stored amount each
	/// frame.
	/// </summary>
	private void update_display(double amount, bool immediate)
	{
		if (immediate)
		{
			m_display_value = amount;
			set_widgets();
			return;
		}

		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(change_display_coroutine());
		}
	}

	private IEnumerator change_display_coroutine()
	{
		// A run already in progress reads the new target itself, so no second run starts.
		if (m_display_updating) { yield break; }

		m_display_updating        = true;
		m_remaining_impact_time   = m_min_impact_time;
		m_remaining_particle_time = m_min_particle_time;

		yield return null;

		while (m_display_updating)
		{
			yield return null;

			// While paused, the loop keeps yielding without moving the value, so counting resumes
			// from where it stopped.
			if (IsPaused) { continue; }

			double display_value_target = PlayerResourceManager.get_amount(m_resource_type);

			double delta = display_value_target - m_display_value;
			// The step keeps the gap's sign but has a magnitude of at least REQUIRED_DELTA.
			// Example: shown 50, stored 100, m_frame_delta 2 and a 0.02 s frame give 50 × 2 × 0.02
			// = 2, so 52 is shown.
			delta = Math.Max(REQUIRED_DELTA, Math.Abs(delta)) * Math.Sign(delta);
			m_display_value += delta * m_frame_delta * Time.deltaTime;

			// Counting ends when the gap was at most 1 or the step carried past the target in
			// either direction; the shown value is then snapped to the exact stored amount.
			if (Math.Abs(delta) <= 1.0)
				m_display_updating = false;
			else if (delta < 0.0 && m_display_value < display_value_target)
				m_display_updating = false;
			else if(delta > 0.0 && m_display_value > display_value_target)
				m_display_updating = false;
			if (!m_display_updating) { m_display_value = display_value_target; }
			set_widgets();
		}

		// After counting, the effects run until both minimum times have elapsed, then the
		// particles are hidden and the tween is reset; the body runs at least once even if both
		// times are already spent.
		do
		{
			m_remaining_particle_time -= Time.deltaTime;
			if (m_remaining_particle_time <= 0.0f)
			{
				NGUITools.SetActive(m_impact_particles, false);
			}
			m_remaining_impact_time -= Time.deltaTime;
			if (m_remaining_impact_time <= 0.0f && m_impact_tween != null && m_impact_tween.enabled)
			{
				m_impact_tween.ResetToBeginning();
				m_impact_tween.enabled = false;
			}
			yield return null;
		}
		while (m_remaining_particle_time > 0.0f || m_remaining_impact_time > 0.0f);
	}



	/// <summary>
	/// Ignores events for other types or while inactive. Soft currencies redraw at once and other
	/// types count. Cloud save resolution never pauses, and an incentivized source adds a pause
	/// only when none is pending, so back-to-back events do not stack pauses.
	/// </summary>
	private void on_player_resource_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
	{
		if (player_resource == null || player_resource.PlayerResourceType != m_resource_type || gameObject == null || !gameObject.activeInHierarchy) { return; }

		update_display(player_resource.Amount, PlayerResourceManager.is_currency_soft(m_resource_type));

		if (source == PlayerResourceSource.CloudSaveResolution) { return; }

		if (!IsPaused && PlayerResourceManager.is_incentivized(source))
		{
			pause();
		}
	}

	/// <summary>
	/// Patched amounts follow the same split between immediate redraw and counting as change
	/// events, but they never pause.
	/// </summary>
	private void on_player_resource_patch_listener(PlayerResourceType player_resource_type, double amount)
	{
		if (player_resource_type == m_resource_type)
		{
			update_display(amount, PlayerResourceManager.is_currency_soft(m_resource_type));
		}
	}

	private void on_load_game_state_finished_listener()
	{
		refresh();
	}

	/// <summary>
	/// Precision is updated before the refresh so the redraw uses it.
	/// </summary>
	private void on_number_format_change()
	{
		set_precision();
		refresh();
	}



	/// <summary>
	/// A festival-currency widget first switches to the active festival;
	/// change_player_resource_type does nothing if it already matches. Counting state and impact
	/// effects left from before the disable are reset, then the stored amount is shown at once.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (PlayerResourceManager.is_currency_festival(m_resource_type))
		{
			change_player_resource_type(FestivalManager.ActiveCurrencyFestival);
		}

		NGUITools.SetActive(m_impact_particles, false);
		m_display_updating = false;
		if (m_impact_tween != null)
		{
			m_impact_tween.ResetToBeginning();
			m_impact_tween.enabled = false;
		}

		double amount = m_resource_type != PlayerResourceType.Invalid ? PlayerResourceManager.get_amount(m_resource_type) : 0.0;
		update_display(amount, true);
	}

	/// <summary>
	/// The events are reached through their types, so they keep this handler until it is removed
	/// here.
	/// </summary>
	private void OnDestroy()
	{
		remove_listeners();
	}

	/// <summary>
	/// Runs before OnEnable, so the original placement is captured and listeners are bound before
	/// the first draw.
	/// </summary>
	protected virtual void Awake()
	{
		if (m_transform == null)
		{
			set_transform();
		}
		set_precision();
		add_listeners();
	}
}
