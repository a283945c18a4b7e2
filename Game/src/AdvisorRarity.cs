/// <summary>
/// Advisor star rarities; AdvisorGacha uses each value as an array index, zero to four.
/// </summary>
public enum AdvisorRarity
{
	OneStar,
	TwoStar,
	ThreeStar,
	FourStar,
	FiveStar,
}
