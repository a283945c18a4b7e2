/*
 * Passes a player resource reward to its delta widget for display.
 */
using UnityEngine;

public class WidgetReward : MonoBehaviour
{
	[SerializeField] private WidgetPlayerResourceDelta m_widget_player_resource_delta = null;

	#region Methods
	public void populate(RewardPlayerResource reward)
	{
		m_widget_player_resource_delta.populate(reward);
	}
	#endregion
}
