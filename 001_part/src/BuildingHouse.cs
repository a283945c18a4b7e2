using System;

/// <summary>
/// The house of a kingdom. Tapping it earns income.
/// </summary>
public class BuildingHouse : BuildingBase
{
	/// <summary>
	/// What one tap on a house gave.
	/// </summary>
	public class TapInfo
	{
		public BuildingHouse House { get; private set; }
		public PlayerResourceType PlayerResourceType { get; set; }
		public double Amount { get; set; }
		public bool IsCritical { get; set; }
		public bool IsAffectedByAdvisors { get; set; }

		public TapInfo(BuildingHouse house)
		{
			House = house;
		}
	}

	public static event Action<TapInfo> on_house_tap_event;

	public BuildingHouse(BuildingDefinition definition) : base(definition)
	{
	}
}
