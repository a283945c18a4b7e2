/*
 * Records the variant of the premium currency product passed in the show arguments, or Invalid
 * when none is found, before the pack popup shows.
 */
using UnityEngine.Assertions;

public class PopupProfitBoostProduct : PopupProductPack {
    public static ProductIAPCurrencyPremium.Variant ProductVariant { get; private set; }

    //--------------------------------------------------------------------------

    public override void show(params object[] args) {
        ProductIAPCurrencyPremium product = GameHelperTycoon.get<ProductIAPCurrencyPremium>(args);

        ProductVariant = product != null ? product.ProductVariant : ProductIAPCurrencyPremium.Variant.Invalid;

        base.show(args);
    }
}
