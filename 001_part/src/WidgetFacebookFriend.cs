using System;
using UnityEngine;

/// <summary>
/// One row of the friends' leaderboard: a Facebook friend and their score. A null friend clears the
/// row.
/// </summary>
public class WidgetFacebookFriend : MonoBehaviour
{
	#region Methods

	public void populate(GCFacebookFriend friend, int score)
	{
		throw new NotImplementedException();
	}

	#endregion
}
