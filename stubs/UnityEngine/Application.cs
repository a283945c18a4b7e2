// Stand-in for Unity's Application: paths, platform facts, URLs, quitting and the log event.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
	}

	public static class Application
	{
		#region Variables and Properties

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>
		/// Fixed values here; Unity reports the real editor state, device and build.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string version { get { return "1.0.0"; } }
		public static string identifier { get { return "local.game"; } }
		public static string bundleIdentifier { get { return identifier; } }
		public static string loadedLevelName { get { return "Main"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; } = false;

		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }

		/// <summary>
		/// Unlike Unity's per-platform app folder, this comes from Engine.DataPath, then
		/// GAME_DATA_PATH, then .game-data in the working directory.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (!string.IsNullOrEmpty(Engine.DataPath)) { return Engine.DataPath; }
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(Environment.CurrentDirectory, ".game-data") : path;
			}
		}

		#endregion

		#region Functions

		/// <summary>
		/// Only logs here; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>
		/// Only sets Engine.IsQuitRequested; Unity closes the player.
		/// </summary>
		public static void Quit()
		{
			Engine.IsQuitRequested = true;
		}

		internal static void raise_log_message(string condition, string stack_trace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stack_trace, type);
		}

		internal static void clear_log_listeners()
		{
			logMessageReceived = null;
		}

		#endregion
	}
}
