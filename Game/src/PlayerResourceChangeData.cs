using System;

/// <summary>
/// A change of one player resource, as reward lists and loot tables hold it.
/// </summary>
[Serializable]
public class PlayerResourceChangeData : PlayerResourceDelta
{
	public double ChangeAmount { get { return Amount; } }

	public PlayerResourceChangeData(PlayerResourceType player_resource_type, double amount) : base(player_resource_type, amount) {}
}
