/// <summary>
/// How a lucky event can be doubled: not at all, with premium currency or with an incentive video.
/// </summary>
public enum LuckyEventDoubling
{
	None,
	CurrencyPremium,
	IncentVideo,
}
