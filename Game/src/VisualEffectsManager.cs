/*
 * Maps each VisualEffectType to a configured prefab and spawns short-lived instances of it. setup
 * rebuilds the static map from the singleton's inspector list. Until setup has run, the map is
 * empty and spawn_visual_effect does nothing. Each instance is created under the singleton's
 * transform with no rotation and is destroyed after its Lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VisualEffectsManager : MonoBehaviourSingleton<VisualEffectsManager>
{
	#region Classes

	[Serializable]
	public class VisualEffect
	{
		[SerializeField] private VisualEffectType m_visual_effect_type = VisualEffectType.Invalid;
		[SerializeField] private GameObject m_prefab = null;
		[SerializeField] private float m_lifetime = 1.0f;

		public VisualEffectType VisualEffectType { get { return m_visual_effect_type; } }
		public GameObject Prefab { get { return m_prefab; } }
		public float Lifetime { get { return m_lifetime; } }
	}

	#endregion

	#region Variables and Properties

	[SerializeField] private List<VisualEffect> m_visual_effects = new List<VisualEffect>();

	private static Dictionary<VisualEffectType, VisualEffect> s_visual_effect_map = new Dictionary<VisualEffectType, VisualEffect>();

	#endregion

	#region Public Methods

	public static void setup()
	{
		s_visual_effect_map.Clear();
		if (Data == null)
		{
			return;
		}

		for (int i = 0, iend = Data.m_visual_effects.Count; i < iend; ++i)
		{
			VisualEffect visual_effect = Data.m_visual_effects[i];
			if (visual_effect != null && visual_effect.Prefab != null)
			{
				// Entries without a prefab are skipped, so spawning never instantiates null. When
				// two entries share a type, the later one replaces the earlier.
				s_visual_effect_map[visual_effect.VisualEffectType] = visual_effect;
			}
		}
	}

	public static void spawn_visual_effect(VisualEffectType visual_effect_type, Vector3 position)
	{
		VisualEffect visual_effect = null;
		if (Data == null || !s_visual_effect_map.TryGetValue(visual_effect_type, out visual_effect))
		{
			return;
		}

		GameObject instance = Instantiate(visual_effect.Prefab, position, Quaternion.identity, Data.transform);
		// The destruction is scheduled Lifetime seconds ahead, which is 1 second unless the
		// inspector sets another value.
		Destroy(instance, visual_effect.Lifetime);
	}

	#endregion
}
