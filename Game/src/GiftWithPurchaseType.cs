/// <summary>
/// The kind of gift that comes with a real-money product.
/// </summary>
public enum GiftWithPurchaseType
{
	Invalid = -1,
	Generic,
	Pack,
	Sale,
}
