using System;
using UnityEngine;

/// <summary>
/// Shows flyoffs: resource icons that fly from where they were earned to their counter, and texts
/// that rise from a point. Flyoffs are drawn at a world or a popup depth.
/// </summary>
public class FlyoffManager : MonoBehaviourSingleton<FlyoffManager> {
	//
	// Static Methods
	//

	public static void setup() {
		throw new NotImplementedException();
	}

	public static bool is_any_active(PlayerResourceType player_resource_type) {
		throw new NotImplementedException();
	}

	public static WidgetPlayerResource prep_popup_resource_flyoffs(PlayerResourceType player_resource_type) {
		throw new NotImplementedException();
	}

	public static WidgetPlayerResource prep_popup_resource_flyoffs(PlayerResourceDelta player_resource_delta) {
		return player_resource_delta != null ? prep_popup_resource_flyoffs(player_resource_delta.PlayerResourceType) : null;
	}

	public static void show_flyoff<T>(Choreography.Options options) where T : Choreography {
		throw new NotImplementedException();
	}

	public static float show_popup_midas_tap_flyoffs(MonoBehaviour source, LineageType lineage_type, int amount, float delay, Transform origin, Transform destination) {
		throw new NotImplementedException();
	}

	public static float show_popup_resource_flyoffs(MonoBehaviour source, PlayerResourceType player_resource_type, double amount, float delay = 0f, Transform origin = null) {
		throw new NotImplementedException();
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
		throw new NotImplementedException();
	}
}
