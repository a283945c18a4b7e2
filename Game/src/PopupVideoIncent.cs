using System;

/// <summary>
/// Offers a reward for watching a rewarded video.
/// </summary>
public class PopupVideoIncent : PopupBase
{
	#region Events

	public static event Action on_watch_click_event;

	#endregion

	#region UIBase

	public override void on_watch_video_click()
	{
		base.on_watch_video_click();

		if (on_watch_click_event != null)
			on_watch_click_event();
	}

	#endregion
}
