using UnityEngine;

public class WidgetRewardCrate : MonoBehaviour
{
	#region Methods
	public void populate(TierType tier_type)
	{
		throw new System.NotImplementedException();
	}

	public float play_open_animation()
	{
		throw new System.NotImplementedException();
	}

	public void return_to_pool(bool is_immediate)
	{
		throw new System.NotImplementedException();
	}
	#endregion
}
