using System;

/// <summary>
/// Toast that directs the player to the ironSource offer wall to earn crate keys.
/// </summary>
public class ToastIronSource : ToastBase
{
	#region ToastBase

	public override void on_click()
	{
		base.on_click();
		on_iron_source_click();
	}

	public override bool is_relevant()
	{
		throw new NotImplementedException();
	}

	#endregion
}
