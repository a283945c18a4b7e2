/// <summary>
/// The choice made in a PopupConfirmation; None until the player decides.
/// </summary>
public enum DescisionState
{
	None,
}
