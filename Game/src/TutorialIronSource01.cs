/*
 * Follows TutorialIronSource00 with a video offer whose reward is credited as offer wall points
 * taken from m_player_resource.
 */
using UnityEngine;

public class TutorialIronSource01 : TutorialBase
{
	/// <summary>
	/// The amount credited in on_watch_video_click.
	/// </summary>
	[SerializeField] private PlayerResourceDelta m_player_resource;

	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialIronSource01>())
		{
			return;
		}

		if (!ABVariables.IRON_SOURCE_OFFER_WALL_TUTORIAL_01.Value)
		{
			return;
		}

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	//
	// Public Methods
	//
	public override void on_watch_video_click()
	{
		base.on_watch_video_click();

		// The reward is granted here, and PopupRewardVault is marked as pending for IronSource.
		IncentivizeManager.add_offer_wall_points(m_player_resource, PlayerResourceSource.Tutorial);
		PopupRewardVault.Pending = IncentType.IronSource;
	}

	public override bool on_incent_complete(int points = 0)
	{
		//Basic override to prevent base reward functionality
		return true;
	}

	//
	// Event Listeners
	//
	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if (tutorial is TutorialIronSource00)
		{
			unsubscribe_and_show();
		}
	}

	//
	// Private Static Methods
	//
	private static void unsubscribe_and_show()
	{
		// Video availability is checked only at this point.
		if (!IncentivizeManager.IsVideoAvailable)
		{
			TutorialManager.skip<TutorialIronSource01>();
		}

		TutorialManager.show<TutorialIronSource01>();
	}
}
