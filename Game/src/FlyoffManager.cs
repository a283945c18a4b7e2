using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows flyoffs: resource icons that fly from where they were earned to their counter, and texts
/// that rise from a point. Flyoffs are drawn at a world or a popup depth. While icons fly to a
/// counter (the HUD's or the top screen's), it holds its value; once the last of them land, it and
/// the top screen's counter of that resource count up, whoever paused them.
/// </summary>
public class FlyoffManager : MonoBehaviourSingleton<FlyoffManager> {
	[SerializeField]
	Transform m_depth_world;
	[SerializeField]
	Transform m_depth_popup;
	[SerializeField]
	float m_duration = 1f;

	static Dictionary<PlayerResourceType, int> s_num_active = new Dictionary<PlayerResourceType, int>();

	//
	// Static Methods
	//

	public static void setup() {
		s_num_active.Clear();
	}

	public static bool is_any_active(PlayerResourceType player_resource_type) {
		int count;
		return s_num_active.TryGetValue(player_resource_type, out count) && count > 0;
	}

	/// <summary>
	/// The counter of the resource (the HUD's, brought to the foreground, else the top screen's),
	/// held until the caller unpauses it; null when neither shows a counter for it.
	/// </summary>
	public static WidgetPlayerResource prep_popup_resource_flyoffs(PlayerResourceType player_resource_type) {
		var widget = get_hud_widget(player_resource_type);
		if (widget != null) {
			widget.pull_to_foreground();
		}
		else {
			widget = get_screen_widget(player_resource_type);
		}
		if (widget != null) {
			widget.pause();
		}
		return widget;
	}

	public static WidgetPlayerResource prep_popup_resource_flyoffs(PlayerResourceDelta player_resource_delta) {
		return player_resource_delta != null ? prep_popup_resource_flyoffs(player_resource_delta.PlayerResourceType) : null;
	}

	public static void show_flyoff<T>(Choreography.Options options) where T : Choreography {
		T flyoff = UIPrefabReferences.instantiate<T>(true);
		if (flyoff == null) {
			return;
		}

		GameHelper.add_child_to_parent(flyoff.transform, Data.m_depth_popup, true);
		if (options != null && options.ChoreographyOrigin != null) {
			flyoff.transform.position = options.ChoreographyOrigin.position;
		}
		Destroy(flyoff.gameObject, (options != null ? options.ShowDelay : 0f) + Data.m_duration);
	}

	/// <summary>
	/// Returns when the flyoffs land.
	/// </summary>
	public static float show_popup_midas_tap_flyoffs(MonoBehaviour source, LineageType lineage_type, int amount, float delay, Transform origin, Transform destination) {
		return amount > 0 ? delay + Data.m_duration : 0f;
	}

	/// <summary>
	/// Flies the amount's icons to the resource's counter, which holds its value until the last
	/// icons of the resource land; returns when they land.
	/// </summary>
	public static float show_popup_resource_flyoffs(MonoBehaviour source, PlayerResourceType player_resource_type, double amount, float delay = 0f, Transform origin = null) {
		if (amount <= 0d || source == null) {
			return 0f;
		}

		float duration = delay + Data.m_duration;
		int count;
		s_num_active.TryGetValue(player_resource_type, out count);
		s_num_active[player_resource_type] = count + 1;

		var widget = get_hud_widget(player_resource_type) ?? get_screen_widget(player_resource_type);
		if (widget != null) {
			widget.pause();
		}
		start_coroutine(land_coroutine(player_resource_type, widget, duration));
		return duration;
	}

	public static float show_popup_resource_flyoffs(MonoBehaviour source, PlayerResourceDelta player_resource_delta, float delay = 0f, Transform origin = null) {
		return player_resource_delta != null ? show_popup_resource_flyoffs(source, player_resource_delta.PlayerResourceType, player_resource_delta.Amount, delay, origin) : 0f;
	}

	public static void toggle_all_depths(bool is_visible) {
		foreach (FlyoffDepth depth in Enum.GetValues(typeof(FlyoffDepth))) {
			toggle_depth(depth, is_visible);
		}
	}

	public static void toggle_depth(FlyoffDepth depth, bool is_visible) {
		NGUITools.SetActive(depth == FlyoffDepth.World ? Data.m_depth_world : Data.m_depth_popup, is_visible);
	}

	//
	// Private
	//

	static WidgetPlayerResource get_hud_widget(PlayerResourceType player_resource_type) {
		var huds = new UIBase[] { UIManager.HUDTop, UIManager.HUDBottom };
		for (int i = 0; i < huds.Length; ++i) {
			if (huds[i] == null) {
				continue;
			}
			var widget = Array.Find(huds[i].GetComponentsInChildren<WidgetPlayerResource>(true), x => x.PlayerResourceType == player_resource_type);
			if (widget != null) {
				return widget;
			}
		}
		return null;
	}

	static WidgetPlayerResource get_screen_widget(PlayerResourceType player_resource_type) {
		var screen = ScreenManager.get_active();
		return screen != null ? Array.Find(screen.GetComponentsInChildren<WidgetPlayerResource>(true), x => x.PlayerResourceType == player_resource_type) : null;
	}

	static IEnumerator land_coroutine(PlayerResourceType player_resource_type, WidgetPlayerResource widget, float duration) {
		yield return new WaitForSeconds(duration);
		s_num_active[player_resource_type] = Math.Max(0, s_num_active[player_resource_type] - 1);
		if (is_any_active(player_resource_type)) {
			yield break;
		}
		foreach (var counter in new[] { widget, get_screen_widget(player_resource_type) }) {
			while (counter != null && counter.IsPaused) {
				counter.unpause();
			}
		}
	}
}
