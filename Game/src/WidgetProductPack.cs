using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a premium currency pack with the items of its gift.
/// </summary>
public class WidgetProductPack : WidgetProductIAP
{
	#region Serialized

	[SerializeField] private UILabel m_label_gift;

	#endregion

	#region Properties

	private GiftWithPurchase GiftPack
	{
		get { return Product != null ? Product.Gifts.Find(x => x.GiftWithPurchaseType == GiftWithPurchaseType.Pack) : null; }
	}

	#endregion

	#region WidgetProductBase

	public override void refresh()
	{
		base.refresh();
		GiftWithPurchase gift = GiftPack;
		if (gift == null)
		{
			return;
		}

		List<string> items = new List<string>(gift.PlayerResources.Count);
		for (int i = 0; i < gift.PlayerResources.Count; ++i)
		{
			items.Add(StringDefinitions.build_string(gift.PlayerResources[i]));
		}
		UIHelper.set_value(m_label_gift, string.Join(", ", items));
	}

	#endregion

	#region Methods

	/// <summary>
	/// Flies each item of the pack's gift from the widget, one step after another; returns when the
	/// last one ends.
	/// </summary>
	public float show_gift_flyoffs(float delay, float delay_step)
	{
		float duration = 0f;
		GiftWithPurchase gift = GiftPack;
		for (int i = 0; gift != null && i < gift.PlayerResources.Count; ++i)
		{
			duration = Mathf.Max(duration, FlyoffManager.show_popup_resource_flyoffs(this, gift.PlayerResources[i], delay, TransformWidgetAttach));
			delay += delay_step;
		}
		return duration;
	}

	#endregion
}
