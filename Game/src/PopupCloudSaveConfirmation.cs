using UnityEngine;

/// <summary>
/// Asks the player to confirm saving the game to the cloud.
/// </summary>
public class PopupCloudSaveConfirmation : PopupBase
{
	#region Buttons

	/// <summary>
	/// The game is saved and posted to the cloud on the next frames.
	/// </summary>
	public void on_confirm_click()
	{
		dismiss();
		Main.save(true, true);
	}

	#endregion
}
