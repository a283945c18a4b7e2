/// <summary>
/// Popup whose decline button only dismisses it.
/// </summary>
public class PopupCrateKey : PopupBase
{
	#region Click Events
	public void on_decline_click()
	{
		dismiss();
	}
	#endregion
}
