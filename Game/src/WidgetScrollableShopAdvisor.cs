/// <summary>
/// A ScreenShop row of advisor products.
/// </summary>
public class WidgetScrollableShopAdvisor : WidgetScrollableShop
{
}
