/// <summary>
/// The VIP screen: the VIP level and its time.
/// </summary>
public class ScreenVIP : ScreenBase
{
}
