/// <summary>
/// A shop product that raises the income multiplier.
/// </summary>
public class ProductShopIncomeMultiplier : ProductShop
{
}
