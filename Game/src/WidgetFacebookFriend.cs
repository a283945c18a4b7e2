using UnityEngine;

/// <summary>
/// One row of the friends' leaderboard: a Facebook friend and their score. A null friend clears the
/// row.
/// </summary>
public class WidgetFacebookFriend : MonoBehaviour
{
	[SerializeField] private UILabel m_label_name;
	[SerializeField] private UILabel m_label_score;

	#region Methods

	public void populate(GCFacebookFriend friend, int score)
	{
		UIHelper.set_value(m_label_name, friend != null ? friend.FullName : string.Empty);
		UIHelper.set_value(m_label_score, friend != null ? score.ToString() : string.Empty);
	}

	#endregion
}
