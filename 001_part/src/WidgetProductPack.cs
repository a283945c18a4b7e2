using System;

/// <summary>
/// Shows a premium currency pack with the items of its gift.
/// </summary>
public class WidgetProductPack : WidgetProductIAP
{
	#region Methods

	public float show_gift_flyoffs(float delay, float delay_step)
	{
		throw new NotImplementedException();
	}

	#endregion
}
