using UnityEngine;

/// <summary>
/// Asks the player to confirm saving the game to the cloud.
/// </summary>
public class PopupCloudSaveConfirmation : PopupBase
{
}
