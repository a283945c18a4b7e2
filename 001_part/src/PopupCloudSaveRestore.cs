using UnityEngine;

/// <summary>
/// Lets the player choose between the cloud save and the local save.
/// </summary>
public class PopupCloudSaveRestore : PopupBase
{
}
