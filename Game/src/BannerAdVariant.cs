/// <summary>
/// Which banner ad rule the BANNER_ADS_VARIANT A/B value names.
/// </summary>
public enum BannerAdVariant
{
	Invalid = -1,
	IAP,
}
