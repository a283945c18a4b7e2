/// <summary>
/// A ScreenShop row of premium currency products.
/// </summary>
public class WidgetScrollableShopIAP : WidgetScrollableShop
{
}
