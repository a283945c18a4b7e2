// Stand-in for Unity's device input and screen: no keys, mouse or touches on a headless run; a fixed
// portrait phone screen; the handheld's vibration and activity indicator as logged state; the social UI.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public enum AndroidActivityIndicatorStyle
	{
		DontShow = -1,
		Large = 0,
		InversedLarge = 1,
		Small = 2,
		InversedSmall = 3,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }

		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		/// <summary>
		/// Every axis name gives 0 here, and every button name given to the GetButton methods gives
		/// false; Unity throws an ArgumentException for a name not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { return 0.0f; }
		public static float GetAxisRaw(string axisName) { return 0.0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static bool GetKey(KeyCode key) { return false; }
		/// <summary>
		/// Any key name gives false here; Unity throws an ArgumentException for a key name it does
		/// not know.
		/// </summary>
		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static float dpi { get { return 420.0f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Handheld
	{
		internal static bool s_activity_indicator_shown = false;
		internal static AndroidActivityIndicatorStyle s_activity_indicator_style = AndroidActivityIndicatorStyle.DontShow;

		public static void Vibrate()
		{
			Debug.Log("Handheld: vibrate");
		}

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
			s_activity_indicator_style = style;
		}

		public static void StartActivityIndicator()
		{
			if (s_activity_indicator_shown) { return; }
			s_activity_indicator_shown = true;
			Debug.Log("Handheld: activity indicator shown");
		}

		public static void StopActivityIndicator()
		{
			if (!s_activity_indicator_shown) { return; }
			s_activity_indicator_shown = false;
			Debug.Log("Handheld: activity indicator hidden");
		}
	}

	public static class Social
	{
		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: achievements shown");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social: leaderboards shown");
		}
	}
}
