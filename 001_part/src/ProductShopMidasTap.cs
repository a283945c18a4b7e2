/// <summary>
/// A shop product that raises the midas tap tier.
/// </summary>
public class ProductShopMidasTap : ProductShop
{
}
