/*
 * A shop widget for a festival crate that shows its price and, after a successful purchase, opens
 * the crate as a reward.
 */
using UnityEngine;

/// <summary>
/// Shows a festival crate with its price; a purchase opens the crate.
/// </summary>
public class WidgetProductFestivalCrate : WidgetProductBase
{
	#region Serialized

	[SerializeField] private UILabel m_label_price;

	#endregion

	#region Properties

	public ProductFestivalCrate Product
	{
		get { return Data as ProductFestivalCrate; }
	}

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductFestivalCrate;
	}

	public override void refresh()
	{
		base.refresh();
		if (Product != null)
		{
			UIHelper.set_value(m_label_price, Product.Price);
		}
	}

	public override void on_purchase_click()
	{
		// NumPurchases is read before buying. If the count is unchanged after the base call, the
		// purchase did not go through, and no reward is given.
		int num_purchases = (Product != null) ? Product.NumPurchases : 0;
		base.on_purchase_click();
		if (Product == null || Product.NumPurchases == num_purchases)
		{
			return;
		}

		// Gold and Silver get their own show source; any other tier is tracked as Bronze.
		UIShowSource show_source = (Product.TierType == TierType.Gold) ? UIShowSource.WidgetProductFestivalCrateGold : (Product.TierType == TierType.Silver) ? UIShowSource.WidgetProductFestivalCrateSilver : UIShowSource.WidgetProductFestivalCrateBronze;
		PopupManager.handle_reward(Product.get_random_reward(), true, show_source);
	}

	#endregion
}
