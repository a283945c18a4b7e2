/// <summary>
/// A shop product that gives soft currency.
/// </summary>
public class ProductShopCurrencySoft : ProductShop
{
}
