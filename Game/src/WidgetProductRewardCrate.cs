using UnityEngine;

/// <summary>
/// Shows a reward crate and plays a tween while it is affordable.
/// </summary>
public class WidgetProductRewardCrate : WidgetProductBase
{
	#region Serialized

	[SerializeField] private UITweener m_tween_affordable;

	#endregion

	#region Properties

	public ProductRewardCrate Product
	{
		get { return Data as ProductRewardCrate; }
	}

	public UITweener TweenAffordable
	{
		get { return m_tween_affordable; }
	}

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductRewardCrate;
	}

	#endregion
}
