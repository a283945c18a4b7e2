using UnityEngine;

/// <summary>
/// A reward crate of one tier, with its opening animation.
/// </summary>
public class WidgetRewardCrate : MonoBehaviour
{
	/// <summary>
	/// One display per tier, indexed by TierType (Bronze, Silver, Gold).
	/// </summary>
	[SerializeField] private GameObject[] m_display_tiers = null;
	[SerializeField] private UITweener    m_tween_open    = null;

	#region Methods
	public void populate(TierType tier_type)
	{
		NGUITools.SetActive(gameObject, true);
		for (int i = 0; i < m_display_tiers.Length; ++i)
		{
			NGUITools.SetActive(m_display_tiers[i], i == (int)tier_type);
		}
		UIHelper.reset(m_tween_open);
	}

	/// <summary>
	/// Returns the seconds the animation takes.
	/// </summary>
	public float play_open_animation()
	{
		UIHelper.play(m_tween_open, true, true);
		return UIHelper.get_duration(m_tween_open);
	}

	public void return_to_pool(bool is_immediate)
	{
		if (is_immediate)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	#endregion
}
