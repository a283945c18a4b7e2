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

	/// <summary>
	/// Shown while the ironSource offer wall is on and the player has no crate key left.
	/// </summary>
	public override bool is_relevant()
	{
		return ABVariables.IRON_SOURCE_OFFER_WALL_ENABLED.Value && !PlayerResourceManager.has_amount(PlayerResourceType.CrateKey, 1d);
	}

	#endregion
}
