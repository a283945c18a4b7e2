/// <summary>
/// A lucky event offered to the player for one lineage, built from its definition.
/// </summary>
public class LuckyEvent
{
	public LuckyEventDefinition Definition { get; private set; }
	public LineageType LineageType { get; private set; }
	public LuckyEventDoubling DoublingType { get; private set; }
	public bool IsIncentivized { get; set; }
	/// <summary>
	/// Paid for (a video or premium currency): a lump sum pays twice its amount, a timed event
	/// lasts twice as long.
	/// </summary>
	public bool IsDoubled { get; set; }

	public LuckyEventType LuckyEventType { get { return Definition.LuckyEventType; } }
	public LuckyEventSize LuckyEventSize { get { return Definition.LuckyEventSize; } }
	public double Amount { get { return IsDoubled && IsInstant ? Definition.Amount * 2d : Definition.Amount; } }
	public double Duration { get { return IsDoubled ? Definition.Duration * 2d : Definition.Duration; } }
	public bool IsInstant { get { return Definition.Duration <= 0d; } }

	public LuckyEvent(LuckyEventDefinition definition, LineageType lineage_type, LuckyEventDoubling doubling_type) {
		Definition = definition;
		LineageType = lineage_type;
		DoublingType = doubling_type;
	}
}
