using System;
using System.Globalization;

/// <summary>
/// A gold-empire currency product. Bought with soft currency, its price is the active lineage's
/// gold empire price, lowered by the advisors' gold empire price bonus.
/// </summary>
public class ProductCurrencyGoldEmpire : ProductStandardPlayerResource
{
	#region ProductBase

	public override void refresh()
	{
		base.refresh();

		if (ProductVariant != Variant.GoldEmpireSoft)
			return;

		LineageType lineage_type = KingdomManager.ActiveLineage;
		double price = double.Parse(ABVariables.GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE[(int)lineage_type].Value, CultureInfo.InvariantCulture);
		m_price = new PlayerResourceDelta(KingdomManager.CURRENCY_SOFT[lineage_type], Math.Ceiling(price * AdvisorManager.get_total_value(PerkType.GoldEmpireProductPrice, lineage_type)));
	}

	#endregion
}
