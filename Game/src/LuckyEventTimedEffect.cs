/// <summary>
/// Class wrapping all of the attributes of an EffectBase so it can be saved and displayed in the UI.
/// </summary>
public class LuckyEventTimedEffect : TimedEffectBase
{
    // Variables

    private double m_multiplier = 1f;       // Multiplier to yield.

    // Properties

    public override double TimeBegin { get; protected set; }
    public override double TimeEnd { get; protected set; }

    // Construction

    public LuckyEventTimedEffect(LuckyEvent lucky_event)
    {
        LineageType = lucky_event.LineageType;
        LuckyEventType = lucky_event.LuckyEventType;
        Multiplier = lucky_event.Amount;
        add_time(lucky_event.Duration);
    }

    /// <summary>
    /// The lineage that this event is for.
    /// </summary>
    public LineageType LineageType { get; private set; }

    /// <summary>
    /// The effect this event will have
    /// </summary>
    public LuckyEventType LuckyEventType { get; set; }

    /// <summary>
    /// The multiplier this gives to the yield.
    /// </summary>
    public override double Multiplier { get { return m_multiplier * LuckyEventManager.get_bonus_coefficient(LineageType); } set { m_multiplier = value; } }
}
