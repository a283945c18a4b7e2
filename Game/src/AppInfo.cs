/*
 * A lazily created singleton that holds the app version, parsed as a float from Unity's
 * Application.version, and a fixed revision number.
 */
using System.Globalization;
using UnityEngine;

public class AppInfo
{
	#region Constants

	private const int REVISION = 0;

	#endregion

	#region Variables and Properties

	private static AppInfo s_instance = null;

	public static AppInfo Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new AppInfo();
			}

			return s_instance;
		}
	}

	public float Version { get; private set; }

	public int Revision { get; private set; }

	#endregion

	#region Constructors

	private AppInfo()
	{
		float version = 0.0f;
		// The invariant culture keeps the dot as the decimal separator on every locale; a string
		// such as 1.2.3 fails to parse and leaves 0.
		float.TryParse(Application.version, NumberStyles.Float, CultureInfo.InvariantCulture, out version);
		Version = version;
		Revision = REVISION;
	}

	#endregion
}
