using UnityEngine;

public static class Platforms
{
	#region Properties

	public static bool IsiOS
	{
		get { return Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	public static bool IsAmazon
	{
#if AMAZON
		get { return Application.platform == RuntimePlatform.Android; }
#else
		get { return false; }
#endif
	}

	#endregion
}
